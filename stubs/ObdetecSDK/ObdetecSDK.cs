// Stand-in for the ObdetecSDK analytics and ad-report SDK: keeps the last events it was told, sends nothing.
using System.Collections.Generic;

public static class ObdetecSDK
{
    private const int MaxEvents = 100;

    /// <summary>
    /// The last events, oldest first, e.g. "LogBuy 100".
    /// </summary>
    public static readonly List<string> Events = new List<string>();

    private static void Keep(string text)
    {
        if (Events.Count >= MaxEvents)
        {
            Events.RemoveAt(0);
        }
        Events.Add(text);
    }

    public static void LogCustomEvent(string name, string json)
    {
        Keep("LogCustomEvent " + name + " " + json);
    }

    public static void LogMainPageShow()
    {
        Keep("LogMainPageShow");
    }

    public static void LogQuestBegin(int level)
    {
        Keep("LogQuestBegin " + level);
    }

    public static void LogBuy(string itemId)
    {
        Keep("LogBuy " + itemId);
    }

    public static void OnRewardRequest(string trigger, bool loaded)
    {
        Keep("OnRewardRequest " + trigger + " " + loaded);
    }

    public static void OnInterstitialRequest(string trigger, bool ready)
    {
        Keep("OnInterstitialRequest " + trigger + " " + ready);
    }

    public static void OnInterstitialShow(string trigger)
    {
        Keep("OnInterstitialShow " + trigger);
    }

    public static void OnInterstitialClick(string trigger)
    {
        Keep("OnInterstitialClick " + trigger);
    }

    public static void OnInterstitialClose(string trigger)
    {
        Keep("OnInterstitialClose " + trigger);
    }
}
