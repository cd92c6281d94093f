/*
 * Tutorial step view that runs GuideView setup, fills its description with localized text id
 * 2100420 in the cached language, and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide12_0View : GuideView
{
    [SerializeField] private Text textDes;

    public void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100420,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        BlastAnalytics.Analytics(BlastAnalytics.event_40014TB);
    }
}
