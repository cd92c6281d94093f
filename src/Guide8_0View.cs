/*
 * Tutorial step view that, after the base camera setup, fills its description and the shared
 * continue prompt (text 50001) and logs an event, leaving camera depths at 18 and 98.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide8_0View : GuideView
{
    [SerializeField]
    Text textDes;
    [SerializeField]
    Text textContinue;

    public void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(2100380, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        textContinue.text = BaseManager<LanguageManager>.Instance.GetText(50001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);

        BlastAnalytics.Analytics(BlastAnalytics.event_40010TB);
    }
}
