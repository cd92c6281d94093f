/*
 * Wakes to fill its localized text, set the field camera to depth 19 (between the base guide
 * depths 18 and 98) and log an event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide5_0View : GuideView
{
    [SerializeField]
    Text textDes;
    public override void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(2100350, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        GameCamera.main.fieldCamera2.depth = 19;
        BlastAnalytics.Analytics(BlastAnalytics.event_40007TB);
    }
}
