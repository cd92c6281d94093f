/*
 * Lets a dictionary lookup return the default value, such as null or 0, instead of throwing when
 * the key is missing.
 */
using System.Collections.Generic;

public static class Extend
{
    //获取key的值
    public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
    {
        TValue value = default(TValue);
        dictionary.TryGetValue(key, out value);
        return value;
    }
}
