/*
 * Tutorial step view that runs GuideView setup and then fills its description with localized text
 * id 2100421 in the cached language.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

public class Guide12_1View : GuideView
{
    [SerializeField] private Text textDes;

    public void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100421,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }
}
