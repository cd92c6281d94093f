/*
 * Tutorial step view that runs GuideView setup, then fills its description with localized text id
 * 2100510 and its continue prompt with id 50001.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide21_0View : GuideView
{
    [SerializeField] private Text textDes;

    [SerializeField] private Text textContinue;

    public void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100510,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // Both lookups use the language cached in MCacheInfoManager.
        textContinue.text =
            BaseManager<LanguageManager>.Instance.GetText(50001,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }
}
