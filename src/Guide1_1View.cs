/*
 * Tutorial step view that runs GuideView setup, fills its description with localized text id
 * 2100311 and its continue prompt with id 50001, and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide1_1View : GuideView
{
    [SerializeField] private Text textDes;
    [SerializeField] private Text textContinue;

    public override void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100311,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // Both lookups read the language from the cache at Awake, so a later language change does
        // not update these texts.
        textContinue.text =
            BaseManager<LanguageManager>.Instance.GetText(50001,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        BlastAnalytics.Analytics(BlastAnalytics.event_40002TB);
    }
}
