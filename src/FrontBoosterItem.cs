/*
 * Drives one booster slot before a level. Initialize finds the child widgets once and sets the
 * icon from the goods config. It shows either the owned count or a plus sign, shows a lock overlay
 * when the player's level is below the item's unlock level, and subscribes to booster count
 * changes. A click toggles selection, which writes or removes the item's prefab name in
 * LevelHelper's FrontBoosters map; trying to select with zero stock opens the buy panel instead.
 * Whether the plus label is active doubles as the "out of stock" state that later redraws read.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;

/// <summary>
/// One slot in the pre-level booster row. SetData must be called before Start so itemID and
/// prefabName are set when Initialize reads them.
/// </summary>
public class FrontBoosterItem : MonoBehaviour
{
    private Button button;
    private Image selectBg;
    private Image BoosterIcon;
    private Image choose;
    private Text count;
    private Text plus;
    private GameObject lockGO;
    private Image lockImage;
    private Button lockBUtton;
    private int itemID;
    private string prefabName;
    /// <summary>
    /// Mirrors whether itemID is currently a key in FrontBoosters; in this class it changes only
    /// through setSelected.
    /// </summary>
    public bool selected;
    /// <summary>
    /// Lets the lookups, listeners and subscription in Initialize happen once; UnRegisterEvent
    /// clears it again.
    /// </summary>
    private bool isInit = false;

    Tweener tweener;
    /// <summary>
    /// Holds the running lock shake so that repeated lock taps do not start overlapping rotations
    /// on the same transform.
    /// </summary>
    Sequence sequence;

    private void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        // Start and SetData both call this; the guard makes the second call a no-op, so the
        // buttons never get duplicate listeners.
        if (!isInit)
        {
            button = transform.Find("Button").GetComponent<Button>();
            selectBg = transform.Find("selectBg").GetComponent<Image>();
            BoosterIcon = transform.Find("BoosterIcon").GetComponent<Image>();
            choose = transform.Find("choose").GetComponent<Image>();
            count = transform.Find("count").GetComponent<Text>();
            plus = transform.Find("plus").GetComponent<Text>();
            lockGO = transform.Find("LockGameObject").gameObject;
            lockImage = transform.Find("LockGameObject/LockImage").GetComponent<Image>();
            lockBUtton = transform.Find("LockGameObject").GetComponent<Button>();

            // itemID must already be set here, because ConfGoods.Get(itemID) supplies the sprite
            // name.
            BoosterIcon.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", ConfGoods.Get(itemID).icon);

            int _count = BaseManager<MUserInfoManager>.Instance.GetGoodsCount(itemID);
            // Zero or negative stock shows the plus sign instead of a number.
            if (_count > 0)
            {
                count.text = _count.ToString();
                count.gameObject.SetActive(true);
                plus.gameObject.SetActive(false);
            }
            else
            {
                plus.gameObject.SetActive(true);
                count.gameObject.SetActive(false);
            }

            SetBoostersLock();

            // Resets the visuals to unselected and removes itemID from FrontBoosters, so no entry
            // is left over from an earlier slot.
            setSelected(false);

            RegisterEvent();

            isInit = true;

            EventManager.Subscribe(EventManagerType.BoosterChange, boosterCountChnage);
        }
    }

    void SetBoostersLock()
    {
        // Example: at player level 12 with unlockLevel 15 the overlay is shown; at level 15 or
        // above it is hidden.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level >= ConfGoods.Get(itemID).unlockLevel)
        {
            lockGO.SetActive(false);
        }
        else
        {
            lockGO.SetActive(true);
        }
    }

    public void SetData(int id, string boosterPrefabName)
    {
        itemID = id;
        prefabName = boosterPrefabName;

        // Runs Initialize right away so that the icon, count and lock reflect the id that was just
        // set.
        Initialize();
    }

    private void RegisterEvent()
    {
        button.onClick.AddListener(OnClick);
        lockBUtton.onClick.AddListener(OnLockClick);
    }

    private void UnRegisterEvent()
    {
        isInit = false;

        button.onClick.RemoveListener(OnClick);
        lockBUtton.onClick.RemoveListener(OnLockClick);

        EventManager.Unsubscribe(EventManagerType.BoosterChange, boosterCountChnage);
    }

    private void OnClick()
    {
        setSelected(!selected, true);
    }

    private void OnLockClick()
    {
        // Builds the tip text, e.g. "Lv.15" when unlockLevel is 15.
        string tips = "Lv." + ConfGoods.Get(itemID).unlockLevel;
        MonoSingleton<UiManager>.Instance.ShowCustomMessage("CustomMessage", tips, lockImage.transform, new Vector3(0, 110f, 0));

        // The level tip appears on every tap; only the shake is skipped while a previous one is
        // still playing.
        if (sequence != null && sequence.IsPlaying())
        {
            return;
        }

        // The shake has five 0.1 s steps that swing to -10, 10, -5 and 5 degrees and then back to
        // 0, 0.5 s in all; OnComplete forces the rotation to exactly zero.
        sequence = DOTween.Sequence();
        sequence.Append(lockImage.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.1f));
        sequence.Append(lockImage.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.1f));
        sequence.Append(lockImage.transform.DOLocalRotate(new Vector3(0f, 0f, -5f), 0.1f));
        sequence.Append(lockImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
        sequence.Append(lockImage.transform.DOLocalRotate(Vector3.zero, 0.1f));
        sequence.OnComplete(() =>
        {
            lockImage.transform.localEulerAngles = Vector3.zero;
        });




    }

    private void setSelected(bool _selected, bool manual = false)
    {
        // Selecting with no stock leaves selected unchanged and opens GameBuyItemPanel with itemID
        // as its argument.
        if (_selected && BaseManager<MUserInfoManager>.Instance.GetGoodsCount(itemID) <= 0)
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameBuyItemPanel, "publicpanel", itemID);
            return;
        }

        selected = _selected;
        if (selected)
        {
            selectBg.gameObject.SetActive(true);
            choose.gameObject.SetActive(true);
            count.gameObject.SetActive(false);
            plus.gameObject.SetActive(false);

            // FrontBoosters is keyed by item id, so selecting the slot again overwrites the entry
            // instead of adding a second one.
            BaseManager<LevelHelper>.Instance.FrontBoosters[itemID] = prefabName;

            //看是否在引导，是则进入下一步
            if (MonoSingleton<GuideManager>.Instance.currentGuideID == 7
                    && MonoSingleton<GuideManager>.Instance.guideStep == 1)
            {
                MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
            }
        }
        else
        {
            selectBg.gameObject.SetActive(false);
            choose.gameObject.SetActive(false);
            // An active plus sign means stock is zero, so the count label stays hidden; otherwise
            // the count comes back.
            if (plus.gameObject.activeSelf)
            {
                count.gameObject.SetActive(false);
            }
            else
            {
                count.gameObject.SetActive(true);
            }

            BaseManager<LevelHelper>.Instance.FrontBoosters.Remove(itemID);
        }
    }

    /// <summary>
    /// Handles the BoosterChange event: it re-reads the stock and redraws the labels, keeping both
    /// hidden while the slot is selected.
    /// </summary>
    void boosterCountChnage(object arg)
    {
        int _count = BaseManager<MUserInfoManager>.Instance.GetGoodsCount(itemID);

        if (_count > 0)
        {
            count.text = _count.ToString();

            if (selected)
            {
                count.gameObject.SetActive(false);
                plus.gameObject.SetActive(false);
            }
            else
            {
                count.gameObject.SetActive(true);
                plus.gameObject.SetActive(false);
            }

            
        }
        else
        {
            // When stock drops to zero on a selected slot, the selection and its FrontBoosters
            // entry stay in place; only the labels change.
            if (selected)
            {
                plus.gameObject.SetActive(false);
            }
            else
            {
                plus.gameObject.SetActive(true);
            }

            count.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Removes both button listeners and the BoosterChange subscription added in Initialize.
        UnRegisterEvent();
    }
}
