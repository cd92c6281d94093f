/*
 * Tutorial step view that runs GuideView setup, shows localized text id 2100321, sets the main
 * game camera's fieldCamera2 depth to 19, and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide2_1View : GuideView
{
    [SerializeField] private Text textDes;

    public override void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100321,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        GameCamera.main.fieldCamera2.depth = 19;
        BlastAnalytics.Analytics(BlastAnalytics.event_40004TB);
    }
}
