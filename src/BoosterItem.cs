/*
 * Drives one booster slot in the level's bottom bar. It shows the slot's icon, stock count and
 * level lock, and treats clicks on the icon as a select or cancel toggle. Selecting spends one
 * unit, puts the booster's prefab component into the session's booster list and fires
 * BoosterSelected. Cancelling refunds that unit and clears the list. The BoosterChange,
 * BoosterLaunch and BoosterOver events keep the count label and the selected state in step.
 * setData must run first, because it finds the child components and registers every handler.
 */
using System;
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Solsalor.GameCore;

public class BoosterItem : MonoBehaviour
{
    /// <summary>
    /// Goods id from the config table; it keys ConfGoods lookups, inventory counts, the lock switch
    /// and the analytics switch.
    /// </summary>
    private int boosterId;
    private Image shadowImage;
    private Image boosterIcon;
    private Image lockImage;
    private Text boosterAmount;
    private Button button;
    private Button lockButton;
    private Tweener tweener;
    private Sequence sequence;
    [SerializeField]
    private Sprite lockSprite;
    /// <summary>
    /// True from a successful selection until a cancel click or a launch or over event; it decides
    /// whether a click selects or cancels, and it blocks the press animations.
    /// </summary>
    private bool selected = false;
    /// <summary>
    /// Rest position captured in setData; endPos is five units lower on y, and the press animations
    /// move between the two.
    /// </summary>
    private Vector3 startPos;
    private Vector3 endPos;
    /// <summary>
    /// Call once per item before anything else. Each call adds another pair of click listeners, and
    /// the index argument is not read.
    /// </summary>
    public void setData(int _boosterId, int index)
    {
        boosterId = _boosterId;
        button = transform.Find("BoosterIcon").GetComponent<Button>();
        boosterAmount = transform.Find("Count").GetComponent<Text>();
        shadowImage = transform.Find("BoosterShadow").GetComponent<Image>();
        boosterIcon = transform.Find("BoosterIcon").GetComponent<Image>();
        lockImage = transform.Find("LockImage").GetComponent<Image>();
        lockButton = transform.Find("LockImage").GetComponent<Button>();


        boosterIcon.sprite =
            CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture",
                ConfGoods.Get(boosterId).icon);
        boosterIcon.SetNativeSize();

        startPos = transform.localPosition;
        endPos = transform.localPosition - new Vector3(0, 5, 0);
        // A zero or negative count shows a plus sign instead of a number, e.g. 3 shows "3" and 0
        // shows "+".
        int have = BaseManager<MUserInfoManager>.Instance.userInfo.GetGoodsCount(boosterId);
        if (have > 0)
        {
            boosterAmount.text = have.ToString();
        }
        else
        {
            boosterAmount.text = "+";
        }

        SetBoosterLock();

        lockButton.onClick.AddListener(OnLockClick);
        button.onClick.AddListener(UseBooster);

        // OnDestroy removes these handlers. BoosterCountChange expects the event argument to be a
        // boxed int.
        EventManager.Subscribe(EventManagerType.BoosterOver, BoosterOver);
        EventManager.Subscribe(EventManagerType.BoosterLaunch, BoosterLaunch);
        EventManager.Subscribe(EventManagerType.BoosterChange, BoosterCountChange);
    }

    void BoosterCountChange(object boosterId)
    {
        // Every item receives every BoosterChange event, so only the item whose id matches
        // refreshes its label; the unboxing cast throws if the argument is not an int.
        if (this.boosterId == (int) boosterId)
        {
            int have = BaseManager<MUserInfoManager>.Instance.userInfo.GetGoodsCount(this.boosterId);
            if (have > 0)
            {
                boosterAmount.text = have.ToString();
            }
            else
            {
                boosterAmount.text = "+";
            }
        }
    }

    /// <summary>
    /// Only the four bomb booster ids get a level check; any other id keeps the lock and icon
    /// visibility it already had.
    /// </summary>
    private void SetBoosterLock()
    {
        switch (boosterId)
        {
            case (int) BoosterType.AddDisoBombBooster:
                ShowBoosters(ConfGoods.Get(boosterId).unlockLevel);
                break;
            case (int) BoosterType.AddGrayBombBooster:
                ShowBoosters(ConfGoods.Get(boosterId).unlockLevel);
                break;
            case (int) BoosterType.AddHorvGrayBombBooster:
                ShowBoosters(ConfGoods.Get(boosterId).unlockLevel);
                break;
            case (int) BoosterType.AddMegaGrayBombBooster:
                ShowBoosters(ConfGoods.Get(boosterId).unlockLevel);
                break;
            default:
                break;
        }
    }


    private void ShowBoosters(int level)
    {
        // The slot unlocks once the player's level reaches the configured level. With an unlock
        // level of 10, levels 10 and up show the icon, count and shadow, and level 9 shows only
        // the lock sprite.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level >= level)
        {
            lockImage.gameObject.SetActive(false);
            boosterIcon.gameObject.SetActive(true);
            boosterAmount.gameObject.SetActive(true);
            shadowImage.gameObject.SetActive(true);
        }
        else
        {
            lockImage.sprite = lockSprite;
            lockImage.SetNativeSize();
            lockImage.gameObject.SetActive(true);
            boosterIcon.gameObject.SetActive(false);
            boosterAmount.gameObject.SetActive(false);
            shadowImage.gameObject.SetActive(false);
        }
    }

    void OnLockClick()
    {
        // Builds a label such as "Lv.10" from the unlock level and shows it 69 units above the
        // lock image.
        string title = "Lv." + ConfGoods.Get(boosterId).unlockLevel.ToString();
        MonoSingleton<UiManager>.Instance.ShowCustomMessage("CustomMessage", title, lockImage.transform,
            new Vector3(0, 69, 0));
    }

    void ClickLockAnimation(bool isPress = true)
    {
        if (sequence != null && sequence.IsPlaying()) return;
        sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMove(transform.localPosition - new Vector3(0, 5, 0), 0.1f));
        sequence.Append(transform.DOLocalMove(transform.localPosition, 0.05f));
        sequence.onComplete += () => { sequence = null; };
        sequence.Play();
    }

    void OnMouseDown()
    {
        DownAnim();
    }

    void OnMouseUp()
    {
        UpAnim();
    }


    void DownAnim()
    {
        // The press and release motion runs only while the lock image is active and the item is
        // not selected.
        if (!lockImage.gameObject.activeSelf || selected)
        {
            return;
        }

        // A sequence that is still playing is left to finish rather than restarted.
        if (sequence != null && sequence.IsPlaying()) return;
        sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMove(endPos, 0.1f)).OnComplete(() => { transform.localPosition = endPos; });
        sequence.Play();
    }

    void UpAnim()
    {
        if (!lockImage.gameObject.activeSelf || selected)
        {
            return;
        }

        // No playing check here: a release always stops the running sequence and returns the item
        // to startPos.
        if (sequence != null) sequence.Kill();
        sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMove(startPos, 0.05f)).OnComplete(() => { transform.localPosition = startPos; });
        sequence.Play();
    }


    /// <summary>
    /// The four analytics events fire on every click, whether it selects or cancels. The selection
    /// spends its unit up front, and a cancel refunds it.
    /// </summary>
    void UseBooster()
    {
        if (boosterId == (int) BoosterType.AddDisoBombBooster)
        {
            BlastAnalytics.Analytics(BlastAnalytics.event_10012TB);
        }

        if (boosterId == (int) BoosterType.AddGrayBombBooster)
        {
            BlastAnalytics.Analytics(BlastAnalytics.event_10014TB);
        }

        if (boosterId == (int) BoosterType.AddHorvGrayBombBooster)
        {
            BlastAnalytics.Analytics(BlastAnalytics.event_10016TB);
        }

        if (boosterId == (int) BoosterType.AddMegaGrayBombBooster)
        {
            BlastAnalytics.Analytics(BlastAnalytics.event_10018TB);
        }

        // Cancel path: drop the highlight, tell BoosterAssistant to cancel, empty the session list
        // and add back the unit taken at selection. BoosterCancle then makes BoosterTip hide.
        if (selected)
        {
            selected = false;
            hightLight(false);
            BoosterAssistant.main.Cancel();
            SessionInfo.current.mBooster.Clear();
            BaseManager<MUserInfoManager>.Instance.AddGoods(boosterId, 1);
            EventManager.Fire(EventManagerType.BoosterCancle, null);
        }
        else
        {
            // Only one booster may be pending at a time, and only while the rule reports Wait
            // mode.
            if (SessionInfo.current.mBooster.Count > 0 || SessionInfo.current.rule.GetMode() != PlayingMode.Wait)
                return;
            // With none in stock, the buy panel opens for this id and nothing is selected.
            if (BaseManager<MUserInfoManager>.Instance.userInfo.GetGoodsCount(boosterId) <= 0)
            {
                MonoSingleton<UiManager>.Instance.Pop(Pop.GameBuyItemPanel, "publicpanel", boosterId);
                return;
            }

            selected = true;
            // The prefab named in the config must carry an IBooster component. Adding it here
            // makes the list check above refuse further selections.
            var booster = Content.GetPrefab(ConfGoods.Get(boosterId).prefab).GetComponent<IBooster>();
            SessionInfo.current.mBooster.Add(booster);
            // BoosterSelected makes LevelStart show the BoosterTip for this id, and hightLight
            // then moves this item under that tip.
            EventManager.Fire(EventManagerType.BoosterSelected, boosterId);
            hightLight(true);

            BaseManager<MUserInfoManager>.Instance.ConsumeGoods(boosterId, 1);


            // If any of the four booster guides is on its first step, the click also advances that
            // guide.
            if (MonoSingleton<GuideManager>.Instance.currentGuideID == (int) EGuide.DisoBomb &&
                MonoSingleton<GuideManager>.Instance.guideStep == 0)
            {
                MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
            }
            else if (MonoSingleton<GuideManager>.Instance.currentGuideID == (int) EGuide.MegaBomb &&
                     MonoSingleton<GuideManager>.Instance.guideStep == 0)
            {
                MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
            }
            else if (MonoSingleton<GuideManager>.Instance.currentGuideID == (int) EGuide.GrayBomb &&
                     MonoSingleton<GuideManager>.Instance.guideStep == 0)
            {
                MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
            }
            else if (MonoSingleton<GuideManager>.Instance.currentGuideID == (int) EGuide.HorGrayBomb &&
                     MonoSingleton<GuideManager>.Instance.guideStep == 0)
            {
                MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
            }
        }
    }

    /// <summary>
    /// Launch and over both clear the selection without a refund, because the unit was already
    /// consumed when it was selected.
    /// </summary>
    private void BoosterOver(object arg)
    {
        if (selected)
        {
            hightLight(false);
            selected = false;
        }
    }

    private void BoosterLaunch(object arg)
    {
        if (selected)
        {
            hightLight(false);
            selected = false;
        }
    }

    /// <summary>
    /// Moves the item under the booster tip while it is selected and back to the bottom bar
    /// otherwise, hiding the count label while it is highlighted.
    /// </summary>
    void hightLight(bool light)
    {
        if (light)
        {
            transform.SetParent(LevelStart.main.boosterTip.transform);
            boosterAmount.gameObject.SetActive(false);
        }
        else
        {
            transform.SetParent(LevelStart.main.levelBottomContentTransform);
            boosterAmount.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Removes the click listeners and event handlers that setData added.
    /// </summary>
    private void OnDestroy()
    {
        button.onClick.RemoveAllListeners();
        lockButton.onClick.RemoveListener(OnLockClick);
        EventManager.Unsubscribe(EventManagerType.BoosterChange, BoosterCountChange);
        EventManager.Unsubscribe(EventManagerType.BoosterOver, BoosterOver);
        EventManager.Unsubscribe(EventManagerType.BoosterLaunch, BoosterLaunch);
    }
}
