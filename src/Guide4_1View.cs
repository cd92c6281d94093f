/*
 * Tutorial step view that sets its localized text, lifts the field camera and logs an event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide4_1View : GuideView
{
    [SerializeField]
    Text textDes;

    public override void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(2100341, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // Depth 19 sits between the base guide camera depths 18 and 98.
        GameCamera.main.fieldCamera2.depth = 19;
        BlastAnalytics.Analytics(BlastAnalytics.event_40006TB);
    }
}
