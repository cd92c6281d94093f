/*
 * Tutorial step view that runs GuideView setup and then fills its description with localized text
 * id 2100330.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide3_0View : GuideView
{
    [SerializeField] private Text textDes;

    public override void Awake()
    {
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100330,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }
}
