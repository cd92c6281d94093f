/*
 * Builds server request URLs by prefixing endpoint paths with HOST, and Gateway also appends the
 * logged-in uid and the channel as query parameters.
 */
using UnityEngine;

public static class URLConfig
{
    public static string HOST = "play.server.example/";

    public static string IReg = "loveblast/reg";
    public static string IVersionCheck = "loveblast/update";
    public static string ILogin = "login";
    public static string IPullData = "gameInit";
    public static string IPushData = "syncData";
    public static string ILog = "batchRecordEventLog";

    /// <summary>
    /// Plain concatenation, so HOST must end with a slash and the paths must not start with one.
    /// </summary>
    public static string GetUrl(string url)
    {
        return HOST + url;
    }

    public static string Gateway()
    {
        return HOST + string.Format("loveblast/gateway?uid={0}&ch={1}", BaseManager<LoginManager>.Instance.uid, GameData.Instance.Channel);
    }
    
}
