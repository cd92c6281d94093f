/*
 * Tutorial step view that fills its description and the shared continue prompt (text 50001) and
 * logs an event, keeping the base camera depths 18 and 98.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide6_0View : GuideView
{
    [SerializeField]
    Text textDes;
    [SerializeField]
    Text textContinue;

    public override void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(2100360, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        textContinue.text = BaseManager<LanguageManager>.Instance.GetText(50001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        BlastAnalytics.Analytics(BlastAnalytics.event_40008TB);
    }
}
