/*
 * Pop-up that tells the player something has been unlocked. It shows a title, a description and an
 * image chosen by the TipUnlockType passed to Show. Continue closes it.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 游戏中解锁提示界面
/// </summary>
public class GameUnlockTipPanel : PopBase {
    /// <summary>
    /// 继续游戏按钮
    /// </summary>
    private Button continueButton;
    /// <summary>
    /// 提示图片
    /// </summary>
    private Image tipImage;
    /// <summary>
    /// 描述文字
    /// </summary>
    private Text descriptionText;
    /// <summary>
    ///title文字
    /// </summary>
    private Text titleText;
    /// <summary>
    /// 继续文字
    /// </summary>
    private Text continueText;
    //解锁类型
    private TipUnlockType unlockType;

    /// <summary>
    /// There is no Start, so the first Show is what runs this setup.
    /// </summary>
    public override void Initialize()
    {
        if (!isInit)
        {
            continueButton = transform.Find("ContinueButton/GreenImage").GetComponent<Button>();
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            descriptionText = transform.Find("BgImage/TipText").GetComponent<Text>();
            continueText = transform.Find("ContinueButton/GreenImage/ContinueText").GetComponent<Text>();
            tipImage=transform.Find("BgImage/TipImage").GetComponent<Image>();
            RegisterEvent();
            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        continueButton.onClick.AddListener(ContinueButtonClick);
    }

    private void UnRegisterEvent()
    {
        continueButton.onClick.RemoveListener(ContinueButtonClick);
    }

    public override void Show(object arg=null)
    {
        // With a null argument the previous unlockType stays. On the very first Show it is the
        // enum's default value.
        if (arg != null)
        {
            unlockType = (TipUnlockType)arg;
            
        }
        Initialize();
        SetView();
        base.Show(arg);
    }

    private void SetView()
    {
        // The Continue label is set for every type. The title, description and image change only
        // for the two types handled below, so any other value keeps whatever they showed before.
        continueText.text = BaseManager<LanguageManager>.Instance.GetText(50001, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        if (unlockType == TipUnlockType.TreasureMapUnlock)
        {
            titleText.text = BaseManager<LanguageManager>.Instance.GetText(140016, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
            // Both branches format the same text id and differ only in the number inserted into
            // it.
            descriptionText.text = string.Format(BaseManager<LanguageManager>.Instance.GetText(140017, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language), 12);
            tipImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "lock_map");
            // The two sprites may differ in size, so the image is resized to match the sprite it
            // was just given.
            tipImage.SetNativeSize();
        }
        else if(unlockType == TipUnlockType.CrystalChestUnlock)
        {
            titleText.text = BaseManager<LanguageManager>.Instance.GetText(140000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
            descriptionText.text = string.Format(BaseManager<LanguageManager>.Instance.GetText(140017, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language), 16);
            tipImage.sprite= CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "lock_chest");
            tipImage.SetNativeSize();
        }
    }

    private void ContinueButtonClick()
    {
        CloseTop();
    }

    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
}
