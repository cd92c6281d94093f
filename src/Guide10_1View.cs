/*
 * Tutorial step view that resets the main game camera's rank before GuideView setup, then shows
 * localized text id 2100401.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide10_1View : GuideView
{
    [SerializeField] private Text textDes;

    public void Awake()
    {
        GameCamera.main.ResetRank();
        base.Awake();
        textDes.text =
            BaseManager<LanguageManager>.Instance.GetText(2100401,
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }
}
