/*
 * JsonUtility cannot read or write a bare top-level array, so arrays are nested in a one-field
 * wrapper object.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonHelper{
    public static T[] getArrayFromJson<T>(string json) {
        // Turns "[1,2]" into {"JsonHelperArray":[1,2]} so that it matches Wrapper<T>.
        string newJson = "{\"JsonHelperArray\":" + json + "}";
        Wrapper<T> wrapperObject = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapperObject.JsonHelperArray;
    }

    public static string arrayToJson<T>(T[] array)
    {
        return JsonUtility.ToJson(new Wrapper<T> { JsonHelperArray = array});
    }

    public static string arrayToArrayJson<T>(T[] array) {
        string wrappedJson = JsonUtility.ToJson(new Wrapper<T> { JsonHelperArray = array });
        string unwrappedJson = wrappedJson.Replace("{\"JsonHelperArray\":", string.Empty);
        int lastBrace = unwrappedJson.LastIndexOf("}");
        // Strips the wrapper: {"JsonHelperArray":[1,2]} loses its prefix and its last brace,
        // leaving [1,2].
        return unwrappedJson.Remove(lastBrace);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] JsonHelperArray;
    }
}
