/*
 * Tutorial step view that fills its description text after the base camera setup and logs an
 * analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide9_0View : GuideView
{
    [SerializeField]
    Text textDes;

    public void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(2100390, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        BlastAnalytics.Analytics(BlastAnalytics.event_40010TB);
    }
}
