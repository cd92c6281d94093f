/*
 * Home-screen guide view that fills its description and continue prompt on wake, then lifts
 * guideCamera from the base depth 18 to 100 so it draws above guideCamera2 at 98.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideInHome12_0View : GuideView
{
    [SerializeField]
    Text textDes;
    [SerializeField]
    Text textContinue;

    public void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(130008, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        textContinue.text = BaseManager<LanguageManager>.Instance.GetText(50001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        MonoSingleton<GuideManager>.Instance.guideCamera.depth = 100;
    }
}
