/*
 * Tutorial step view that fills its description and the shared continue prompt after the base
 * camera setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide7_0View : GuideView
{
    [SerializeField]
    Text textDes;
    [SerializeField]
    Text textContinue;

    public void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(2100370, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        textContinue.text = BaseManager<LanguageManager>.Instance.GetText(50001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // Overrides the base depth 18, so guideCamera (100) now draws above guideCamera2 (98).
        MonoSingleton<GuideManager>.Instance.guideCamera.depth = 100;
    }
}
