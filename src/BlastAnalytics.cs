/*
 * Holds the event name constants the game reports, and sends each event to two sinks:
 * ObdetecSDK.LogCustomEvent with a JSON payload, and a batched HTTP upload through
 * HttpRequestTool2. Each public Analytics overload wraps its event in one LogItem inside a list
 * and passes it to the private list overload, which builds a BatchLogBody and logs the response or
 * an error. DebugConfig.LocalMode blocks the HTTP upload in every overload, and in the
 * string-dictionary overload it blocks the SDK call as well. SDK exceptions are caught and
 * ignored, so a failing SDK call does not stop the upload or reach the caller.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System;

public class BlastAnalytics
{
    public static bool ActiveAnalytics = true;
    /// <summary>
    /// Each constant's value is its field name without the event_ prefix, and that value is passed
    /// verbatim as the event name to both sinks.
    /// </summary>
    public static string event_10001TB = "10001TB";
    public static string event_10002TB = "10002TB";
    public static string event_10003TB = "10003TB";
    public static string event_10004TB = "10004TB";
    public static string event_10005TB = "10005TB";
    public static string event_10006TB = "10006TB";
    public static string event_10007TB = "10007TB";
    public static string event_10008TB = "10008TB";
    public static string event_10009TB = "10009TB";
    public static string event_10010TB = "10010TB";
    public static string event_10011TB = "10011TB";
    public static string event_10012TB = "10012TB";
    public static string event_10013TB = "10013TB";
    public static string event_10014TB = "10014TB";
    public static string event_10015TB = "10015TB";
    public static string event_10016TB = "10016TB";
    public static string event_10017TB = "10017TB";
    public static string event_10018TB = "10018TB";
    public static string event_10019TB = "10019TB";
    public static string event_10020TB = "10020TB";
    public static string event_10021TB = "10021TB";
    public static string event_10022TB = "10022TB";
    public static string event_10023TB = "10023TB";
    public static string event_23007TB = "23007TB";
    public static string event_12024TB = "12024TB";
    public static string event_10026TB = "10026TB";

    /// <summary>
    /// This block mixes values ending in TBAD with a few ending in TB; the suffix is part of the
    /// event name and is sent as written.
    /// </summary>
    public static string event_21001TBAD = "21001TBAD";
    public static string event_21002TBAD = "21002TBAD";
    public static string event_21003TBAD = "21003TBAD";
    public static string event_21004TBAD = "21004TBAD";
    public static string event_21005TBAD = "21005TBAD";
    public static string event_21006TBAD = "21006TBAD";
    public static string event_21007TB = "21007TB";
    public static string event_22001TBAD = "22001TBAD";
    public static string event_22002TBAD = "22002TBAD";
    public static string event_22003TBAD = "22003TBAD";
    public static string event_22004TBAD = "22004TBAD";
    public static string event_22005TBAD = "22005TBAD";
    public static string event_22006TBAD = "22006TBAD";
    public static string event_22007TB = "22007TB";
    public static string event_23001TBAD = "23001TBAD";
    public static string event_23002TBAD = "23002TBAD";
    public static string event_23003TBAD = "23003TBAD";
    public static string event_23004TBAD = "23004TBAD";
    public static string event_23005TBAD = "23005TBAD";
    public static string event_23006TBAD = "23006TBAD";
    public static string event_24001TBAD = "24001TBAD";
    public static string event_24002TBAD = "24002TBAD";
    public static string event_24003TBAD = "24003TBAD";
    public static string event_24004TBAD = "24004TBAD";
    public static string event_24005TBAD = "24005TBAD";
    public static string event_24006TBAD = "24006TBAD";
    public static string event_24007TB = "24007TB";
    public static string event_25001TBAD = "25001TBAD";
    public static string event_25002TBAD = "25002TBAD";
    public static string event_25003TBAD = "25003TBAD";
    public static string event_25004TBAD = "25004TBAD";
    public static string event_25005TBAD = "25005TBAD";
    public static string event_25006TBAD = "25006TBAD";
    public static string event_25007TB = "25007TB";
    public static string event_26001TBAD = "26001TBAD";
    public static string event_26002TBAD = "26002TBAD";
    public static string event_26003TBAD = "26003TBAD";
    public static string event_26004TBAD = "26004TBAD";
    public static string event_26005TBAD = "26005TBAD";
    public static string event_26006TBAD = "26006TBAD";
    public static string event_26007TB = "26007TB";
    public static string event_27001TBAD = "27001TBAD";
    public static string event_27002TBAD = "27002TBAD";
    public static string event_27003TBAD = "27003TBAD";
    public static string event_27004TBAD = "27004TBAD";
    public static string event_27005TBAD = "27005TBAD";
    public static string event_27006TBAD = "27006TBAD";
    public static string event_27007TB = "27007TB";
    public static string event_31001TBAD = "31001TBAD";
    public static string event_31002TBAD = "31002TBAD";
    public static string event_31003TBAD = "31003TBAD";
    public static string event_32001TBAD = "32001TBAD";
    public static string event_32002TBAD = "32002TBAD";
    public static string event_32003TBAD = "32003TBAD";
    public static string event_33001TBAD = "33001TBAD";
    public static string event_33002TBAD = "33002TBAD";
    public static string event_33003TBAD = "33003TBAD";
    public static string event_34001TBAD = "34001TBAD";
    public static string event_34002TBAD = "34002TBAD";
    public static string event_34003TBAD = "34003TBAD";

    public static string event_11001TB = "11001TB";
    public static string event_11002TB = "11002TB";
    public static string event_11003TB = "11003TB";
    public static string event_11004TB = "11004TB";
    public static string event_11005TB = "11005TB";
    public static string event_11006TB = "11006TB";
    public static string event_11007TB = "11007TB";

    public static string event_12001TB = "12001TB";
    public static string event_12002TB = "12002TB";
    public static string event_12003TB = "12003TB";
    public static string event_12004TB = "12004TB";
    public static string event_12005TB = "12005TB";
    public static string event_12006TB = "12006TB";
    public static string event_12007TB = "12007TB";

    public static string event_13001TB = "13001TB";
    public static string event_13002TB = "13002TB";
    public static string event_13003TB = "13003TB";
    public static string event_13004TB = "13004TB";
    public static string event_13005TB = "13005TB";
    public static string event_13006TB = "13006TB";
    public static string event_13007TB = "13007TB";

    public static string event_14001TB = "14001TB";
    public static string event_14002TB = "14002TB";
    public static string event_14003TB = "14003TB";
    public static string event_14004TB = "14004TB";
    public static string event_14005TB = "14005TB";
    public static string event_14006TB = "14006TB";
    public static string event_14007TB = "14007TB";

    public static string event_40001TB = "40001TB";
    public static string event_40002TB = "40002TB";
    public static string event_40003TB = "40003TB";
    public static string event_40004TB = "40004TB";
    public static string event_40005TB = "40005TB";
    public static string event_40006TB = "40006TB";
    public static string event_40007TB = "40007TB";
    public static string event_40008TB = "40008TB";
    public static string event_40009TB = "40009TB";
    public static string event_40010TB = "40010TB";
    public static string event_40011TB = "40011TB";
    public static string event_40012TB = "40012TB";
    public static string event_40013TB = "40013TB";
    public static string event_40014TB = "40014TB";
    public static string event_40015TB = "40015TB";
    public static string event_40016TB = "40016TB";

    public static string event_50001TB = "50001TB";
    public static string event_50002TBAD = "50002TBAD";
    public static string event_50003TBAD = "50003TBAD";

    public static string event_60001TB = "60001TB";
    public static string event_60002TB = "60002TB";
    public static string event_60003TB = "60003TB";
    public static string event_60004TB = "60004TB";
    public static string event_60005TB = "60005TB";
    public static string event_60006TB = "60006TB";
    public static string event_60007TB = "60007TB";

    /// <summary>
    /// Unlike the coded constants above, these values are the readable event names themselves.
    /// </summary>
    public static string levelWin = "levelWin";
    public static string levelLost = "levelLost";
    public static string doubleReward = "doubleReward";
    public static string quitGame = "quitGame";
    public static string quickPass = "quickPass";
    public static string addFiveMove = "addFiveMove";
    public static string enterLifePanel = "enterLifePanel";
    public static string fillLifeByCoin = "fillLifeByCoin";
    public static string fillLifeByAd = "fillLifeByAd";
    public static string enterHome = "enterHome";
    public static string enterRate = "enterRate";
    public static string clickRate = "clickRate";
    public static string enterStore = "enterStore";
    public static string showHomeInAd = "showHomeInAd";
    public static string showQuitAd = "showQuitAd";
    public static string FBConnectClick = "FBConnectClick";

    /// <summary>
    /// Private sink shared by all public overloads. It checks LocalMode again, so it does nothing
    /// in local mode whichever overload calls it.
    /// </summary>
    private static void Analytics(List<LogItem> logItems)
    {
        if (MonoSingleton<DebugConfig>.Instance.LocalMode)
        {
            return;
        }
        Body request = new BatchLogBody(logItems);
        // The success callback logs the response text. Failure logs only a fixed message, and the
        // batch is not resent.
        HttpRequestTool2.SendMessage(request, x =>
        {
            Debug.Log("upload log resp:" + x);
        }, x =>
        {
            Debug.LogError("upload log error");
        });
    }
    public static void Analytics(string name)
    {
        try
        {
            // The payload is an empty JSON object because this overload carries no parameters.
            ObdetecSDK.LogCustomEvent(name, "{}");
        }
        catch (Exception)
        {
        }
        // The SDK call above runs even in local mode; only the HTTP upload is skipped.
        if (MonoSingleton<DebugConfig>.Instance.LocalMode)
        {
            return;
        }
        var list = new List<LogItem>();
        list.Add(new LogItem(name));
        Analytics(list);
    }


    public static void Analytics(string name, Dictionary<string, int> values)
    {
        // Mutates the caller's dictionary: level and versionCode are added only when absent, so a
        // value the caller supplied wins. For example {"score":5} sent at level 12 becomes
        // {"score":5,"level":12} plus versionCode.
        if (values != null && !values.ContainsKey("level"))
        {
            values.Add("level", BaseManager<MUserInfoManager>.Instance.userInfo.Level);
        }
        if (values != null && !values.ContainsKey("versionCode"))
        {
            values.Add("versionCode", MonoSingleton<DebugConfig>.Instance.versionCode);
        }
        try
        {
            // With null values both additions are skipped, and Json.NET serializes the payload as
            // null.
            ObdetecSDK.LogCustomEvent(name, JsonConvert.SerializeObject(values));

        }
        catch (Exception)
        {

        }
        if (MonoSingleton<DebugConfig>.Instance.LocalMode)
        {
            return;
        }
        var list = new List<LogItem>();
        list.Add(new LogItem(name, values));
        Analytics(list);
    }
    /// <summary>
    /// No level or versionCode is added here; the string values go out exactly as given.
    /// </summary>
    public static void Analytics(string name, Dictionary<string, string> valus)
    {
        // Checked before the SDK call, so in local mode this overload sends nothing at all, while
        // the other two still reach the SDK.
        if (MonoSingleton<DebugConfig>.Instance.LocalMode)
        {
            return;
        }

        try
        {
            ObdetecSDK.LogCustomEvent(name, JsonConvert.SerializeObject(valus));
        }
        catch (Exception)
        {

        }
        Analytics(new List<LogItem>() { new LogItem(name, valus) });
    }

}
