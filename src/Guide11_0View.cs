/*
 * Tutorial step view that runs GuideView setup, fills its description and continue prompt with
 * localized text, moves every Bubble's whole hierarchy onto the FightEffect2 layer, and logs an
 * analytics event. When the step finishes, guideEnd puts those objects on the Default layer and
 * resets the main camera's rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide11_0View : GuideView
{
    [SerializeField] private Text textDes;
    [SerializeField] private Text textContinue;

    public void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100410,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        textContinue.text =
            BaseManager<LanguageManager>.Instance.GetText(50001,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        var bubbles = ILiveContent.GetAll<Bubble>();
        foreach (var bubble in bubbles)
        {
            // GetComponentsInChildren includes the bubble's own transform, so the root is moved as
            // well as its children.
            var ts = bubble.transform.GetComponentsInChildren<Transform>();
            foreach (var t in ts)
                t.gameObject.layer = LayerMask.NameToLayer("FightEffect2");
        }

        BlastAnalytics.Analytics(BlastAnalytics.event_40013TB);
    }

    public override void guideEnd()
    {
        // Bubbles are looked up again here, so any created after Awake are also set to Default,
        // and objects that were on some other layer before the step end up on Default, not on
        // their earlier layer.
        var bubbles = ILiveContent.GetAll<Bubble>();
        foreach (var bubble in bubbles)
        {
            var ts = bubble.transform.GetComponentsInChildren<Transform>();
            foreach (var t in ts)
                t.gameObject.layer = LayerMask.NameToLayer("Default");
        }

        GameCamera.main.ResetRank();
    }
}
