/*
 * Holds a store page address constant, an empty init hook, and a plain data holder for a user's
 * profile fields and head image.
 */
using UnityEngine;

public class BlastFB
{
    public const string appUrl = "https://play.google.com/store/apps/details?id=com.example.blastgame";

    public static void init()
	{
	}
}
public class FBUserInfo
{
    public string birthday;
    public string email;
    public string name;
    public string id;
    public string headUrl;
    public Texture2D headTexture;
    public object picture;
}
