/*
 * Guide view that fills its text on wake, then lifts guideCamera from the base depth 18 to 100,
 * above guideCamera2.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideExcavateTreasure : GuideView
{
    [SerializeField]
    Text textDes;

    public override void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(130009, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        MonoSingleton<GuideManager>.Instance.guideCamera.depth = 100;
    }
}
