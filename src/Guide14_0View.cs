/*
 * Tutorial step view that runs GuideView setup, fills its description with localized text id
 * 2100440 and its continue prompt with id 50001, and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

public class Guide14_0View : GuideView
{
    [SerializeField] private Text textDes;

    [SerializeField] private Text textContinue;

    public void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100440,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // The continue prompt uses the same id, 50001, as the other step views that have one.
        textContinue.text =
            BaseManager<LanguageManager>.Instance.GetText(50001,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        BlastAnalytics.Analytics(BlastAnalytics.event_40016TB);
    }
}
