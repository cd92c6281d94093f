/*
 * Tutorial step view that runs GuideView setup, fills its description with localized text id
 * 2100320 in the cached language, and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide2_0View : GuideView
{
    [SerializeField] private Text textDes;

    public override void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100320,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        BlastAnalytics.Analytics(BlastAnalytics.event_40003TB);
    }
}
