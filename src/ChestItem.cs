/*
 * Shows one chest slot, combining its config (ConfChest) with the player's saved state for it
 * (MTreasureChestInfo). The chest is free once StartTime plus OpenChestRemainTime is no later than
 * SystemClock Now. Until then the slot shows a countdown and a crystal price, and the countdown
 * updates on every PassOneSecond event. ChestDataChange reloads the matching chest by ID from user
 * info. Opening a chest, free or paid, restarts its timer from now and saves it. It then fires
 * OpenOnceCrystalChest and pops the reward card panel with the chest state. With too few crystals
 * the task panel opens instead.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChestItem : MonoBehaviour {
    private Image chestImage;
    private Text timeText;
    private Text nameText;
    private Text buttonText;
    private Text priceText;
    private Button openChestButton;

    private bool isInit = false;
    private ConfChest chestItemData = null;
    private MTreasureChestInfo chestInfoData = null;


    void Start() {
        Initialize();
    }

    private void Initialize() {
        if (!isInit) {
            chestImage = transform.Find("ChestImage").GetComponent<Image>();
            timeText = transform.Find("TimeImage/TimeText").GetComponent<Text>();
            nameText = transform.Find("ChestTypeText").GetComponent<Text>();
            buttonText = transform.Find("OpenButton/GreenImage/OpenText").GetComponent<Text>();
            priceText = transform.Find("OpenButton/GreenImage/Price/PriceText").GetComponent<Text>();
            openChestButton = transform.Find("OpenButton/GreenImage").GetComponent<Button>();

            // Both event subscriptions are made once here and removed in OnDestroy through
            // UnRegisterEvent.
            RegisterEvent();
            isInit = true;
        }
    }

    private void RegisterEvent() {
        openChestButton.onClick.AddListener(OpenChestClick);
        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Subscribe(EventManagerType.ChestDataChange, ChestDataChange);
    }

    private void UnRegisterEvent() {
        openChestButton.onClick.RemoveListener(OpenChestClick);
        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Unsubscribe(EventManagerType.ChestDataChange, ChestDataChange);
        isInit = false;
    }

    public void SetItemData(ConfChest confChest, MTreasureChestInfo chestInfo) {
        chestItemData = confChest;
        chestInfoData = chestInfo;
        Initialize();
        RefreshInterface();
    }

    /// <summary>
    /// Order matters here: IsShowPrice sets which groups are visible, and RefreshTime then checks
    /// that visibility before updating the countdown.
    /// </summary>
    private void RefreshInterface() {
        SetTextAndIcon();
        IsShowPrice();
        RefreshTime();
    }

    private void SetTextAndIcon() {
        buttonText.text = BaseManager<LanguageManager>.Instance.GetText(LanguageCode.RewardPanel_140006, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        // The config name is a language key, not display text.
        nameText.text = BaseManager<LanguageManager>.Instance.GetText(chestItemData.name, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        priceText.text = chestItemData.crystalCount.ToString();
        chestImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", chestItemData.icon);
        chestImage.SetNativeSize();
    }

    private void RefreshTime() {
        // A hidden price group means the chest is already free, so there is no countdown to draw.
        // This check is also false whenever the slot itself is inactive in the hierarchy.
        if (!priceText.transform.parent.gameObject.activeInHierarchy) {
            return;
        }
        // Seconds left = start + duration - now. For example, 1000 + 3600 - 4000 gives 600, which
        // is shown as formatted time.
        int offsetTime = chestInfoData.StartTime + chestInfoData.OpenChestRemainTime - (int)MonoSingleton<SystemClock>.Instance.Now;
        if (offsetTime <= 0) {
            // When the countdown reaches zero, the layout switches to the free-open button. Later
            // ticks then stop at the visibility check above.
            IsShowPrice();
            return;
        }
        timeText.text = CommonUtil.FormatTimeAsDay(offsetTime);
    }

    private void IsShowPrice() {
        if (IsFreeOpenChest()) {
            priceText.transform.parent.gameObject.SetActive(false);
            timeText.transform.parent.gameObject.SetActive(false);
            buttonText.transform.gameObject.SetActive(true);
        } else {
            priceText.transform.parent.gameObject.SetActive(true);
            timeText.transform.parent.gameObject.SetActive(true);
            buttonText.transform.gameObject.SetActive(false);
        }
    }

    private bool IsFreeOpenChest() {
        bool isFree = false;
        // This uses the same formula as RefreshTime. A result of exactly zero or less counts as
        // free.
        if (chestInfoData.StartTime + chestInfoData.OpenChestRemainTime - MonoSingleton<SystemClock>.Instance.Now > 0) {
            isFree = false;
        } else {
            isFree = true;
        }

        return isFree;
    }

    private void PassOneSecond(object arg = null) {
        RefreshTime();
    }

    private void ChestDataChange(object arg = null) {
        List<MTreasureChestInfo> userChests = BaseManager<MUserInfoManager>.Instance.userInfo.GetChestInfo();
        for (int i = 0; i < userChests.Count; i++) {
            // If no saved chest has this ID, nothing is refreshed.
            if (userChests[i].ID == chestInfoData.ID) {
                chestInfoData = userChests[i];
                RefreshInterface();
                break;
            }
        }
    }

    //打开宝箱
    private void OpenChestClick() {
        if (IsFreeOpenChest()) {
            // ResetData sets StartTime to now and saves, so the chest goes back to paid for
            // another OpenChestRemainTime seconds.
            ResetData();
            // The popup receives chestInfoData, and this flag records whether this opening was
            // free.
            chestInfoData.IsFreeOpenChest = true;
            EventManager.Fire(EventManagerType.OpenOnceCrystalChest, null);
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameRewardCardPanel, "publicpanel", chestInfoData);
        } else if (BaseManager<MUserInfoManager>.Instance.userInfo.Crystal >= chestItemData.crystalCount) {
            ResetData();
            chestInfoData.IsFreeOpenChest = false;
            BaseManager<MUserInfoManager>.Instance.userInfo.Crystal -= chestItemData.crystalCount;
            EventManager.Fire(EventManagerType.OpenOnceCrystalChest, null);
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameRewardCardPanel, "publicpanel", chestInfoData);
        } else {
            // Too few crystals: no data changes, and only the task panel opens.
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameTaskPanel, "publicpanel", null);
        }
    }

    private void ResetData() {
        chestInfoData.StartTime = (int)MonoSingleton<SystemClock>.Instance.Now;
        SaveData();
    }

    private void SaveData() {
        List<MTreasureChestInfo> userChests = BaseManager<MUserInfoManager>.Instance.userInfo.GetChestInfo();
        for (int i = 0; i < userChests.Count; i++) {
            if (userChests[i].ID == chestInfoData.ID) {
                // The whole list is saved again with this entry replaced by ID. If the ID is not
                // found, nothing is saved.
                userChests[i] = chestInfoData;
                BaseManager<MUserInfoManager>.Instance.userInfo.SaveChestInfo(userChests);
                break;
            }
        }
    }

    private void OnDestroy() {
        UnRegisterEvent();
    }
}
