/*
 * Tutorial step view that only fills its description text after the base camera setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide9_1View : GuideView
{
    [SerializeField]
    Text textDes;

    public void Awake()
    {
        base.Awake();
        textDes.text = BaseManager<LanguageManager>.Instance.GetText(2100391, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }
}
