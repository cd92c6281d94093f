/*
 * Tutorial step view that runs GuideView setup and then fills its description with localized text
 * id 2100340 in the cached language.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

public class Guide4_0View : GuideView
{
    [SerializeField] private Text textDes;

    public override void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100340,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }
}
