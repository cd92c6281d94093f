/**
使用挖掘宝箱地图获得的宝箱，点击打开之后，会消失
**/
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single box slot bound to one MBox record. It shows as empty when the record is not valid,
/// counting down while the box is still locked, or openable once its time has elapsed. Speed-up ads
/// shorten the wait. Opening a box rolls a reward from its type and clears the record. Changes are
/// written back by replacing the entry with the same id in the stored list.
/// </summary>
public class TreasureBoxItem : MonoBehaviour
{
    private bool isInit;
    // mbox data
    private MBox mboxData;
    // box image
    private Image boxImage;
    // time text
    private Text timeText;
    // speedUp text
    private Text speedUpText;
    // open text
    private Text openText;
    // speed button
    private Button speedUpButton;
    // open button
    private Button openButton;
    // time
    private Transform timeTransform;
    // speedUp
    private Transform speedUpTransform;
    // open
    private Transform openTransform;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Init is lazy because the panel calls SetData right after AddComponent, before Start runs;
    /// the isInit guard then makes Start a no-op and keeps event subscriptions single.
    /// </summary>
    private void Init()
    {
        if (isInit)
            return;

        timeTransform = transform.Find("TimeImage");
        speedUpTransform = transform.Find("SpeedUpButton");
        openTransform = transform.Find("OpenButton");

        boxImage = transform.Find("BoxImage").GetComponent<Image>();
        timeText = timeTransform.Find("TimeText").GetComponent<Text>();
        speedUpText = speedUpTransform.Find("SpeedImage/SpeedUpText").GetComponent<Text>();
        openText = openTransform.Find("OpenImage/OpenText").GetComponent<Text>();
        speedUpButton = speedUpTransform.GetComponent<Button>();
        openButton = openTransform.GetComponent<Button>();

        speedUpButton.onClick.AddListener(SpeedUpButtonClick);
        openButton.onClick.AddListener(OpenButtonClick);
        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Subscribe(EventManagerType.TreasureBoxDataChange, TreasureBoxDataChange);
        isInit = true;
    }

    public void SetData(MBox box)
    {
        Init();
        mboxData = box;
        RefreshInterface();
    }

    /// <summary>
    /// Reloads this slot's record by id from storage whenever box data changes elsewhere; if no
    /// stored entry matches, the old record and view are kept.
    /// </summary>
    private void TreasureBoxDataChange(object arg)
    {
        var boxData = BaseManager<MUserInfoManager>.Instance.userInfo.GetBoxInfo();
        for (var i = 0; i < boxData.Count; i++)
        {
            if (boxData[i].id == mboxData.id)
            {
                mboxData = boxData[i];
                RefreshInterface();
                break;
            }
        }
    }

    /// <summary>
    /// A record with valid 0 is drawn empty. Otherwise the box can open once the elapsed time
    /// reaches timeConsuming; for example, start 100, timeConsuming 600 and now 500 give 400 &lt;
    /// 600, so it stays closed with 200 left.
    /// </summary>
    private void RefreshInterface()
    {
        if (mboxData.valid == 0)
        {
            ResetBox();
            return;
        }

        var isCanOpen = false;
        if (MonoSingleton<SystemClock>.Instance.Now - mboxData.startTime < mboxData.timeConsuming)
        {
            isCanOpen = false;
        }
        else
        {
            isCanOpen = true;
        }

        Sprite showSprite = null;
        // The sprite depends on type and open state; any type other than copper or gold leaves the
        // image unchanged.
        if (mboxData.type == MBox.MBoxType.CuprumBox)
        {
            if (isCanOpen)
            {
                showSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "cuprumBoxOpen");
            }
            else
            {
                showSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "cuprumBoxClose");
            }
        }
        else if (mboxData.type == MBox.MBoxType.GoldBox)
        {
            if (isCanOpen)
            {
                showSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "goldBoxOpen");
            }
            else
            {
                showSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "goldBoxClose");
            }
        }

        if (showSprite != null)
        {
            boxImage.gameObject.SetActive(true);
            boxImage.sprite = showSprite;
            boxImage.SetNativeSize();
        }

        // Opening and counting down are mutually exclusive: only the open button, or the timer
        // together with the speed-up button, is active.
        if (isCanOpen)
        {
            speedUpTransform.gameObject.SetActive(false);
            openTransform.gameObject.SetActive(true);
            timeTransform.gameObject.SetActive(false);
            openText.text =BaseManager<LanguageManager>.Instance.GetText(130005, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        }
        else
        {
            speedUpTransform.gameObject.SetActive(true);
            openTransform.gameObject.SetActive(false);
            timeTransform.gameObject.SetActive(true);
            RefreshTime();
            speedUpText.text = BaseManager<LanguageManager>.Instance.GetText(130004, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        }
    }

    private void PassOneSecond(object arg)
    {
        RefreshTime();
    }

    private void RefreshTime()
    {
        // The per-second tick only acts while the timer is shown; once the remaining time hits
        // zero, RefreshInterface switches to the open state, hides the timer, and later ticks stop
        // updating.
        if (!timeTransform.gameObject.activeInHierarchy)
            return;
        var remainTime = (int)(mboxData.startTime + mboxData.timeConsuming - MonoSingleton<SystemClock>.Instance.Now);
        if (remainTime <= 0)
        {
            RefreshInterface();
            return;
        }
        timeText.text = CommonUtil.SecondToTimeFormat(remainTime);
    }

    #region Button

    /// <summary>
    /// Sends an analytics event and requests a rewarded ad with a placement that depends on the box
    /// type; other types do nothing.
    /// </summary>
    private void SpeedUpButtonClick()
    {
        // 点击加速的宝箱
        if (mboxData.type == MBox.MBoxType.CuprumBox)
        {
            BlastAnalytics.Analytics(BlastAnalytics.event_50002TBAD);
            AdManager.Instance.ShowRewardAd(null, AdvertisingCallback, "TreasureBox_Cuprum_Speedup");
        }
        else if (mboxData.type == MBox.MBoxType.GoldBox)
        {
            BlastAnalytics.Analytics(BlastAnalytics.event_50003TBAD);
            AdManager.Instance.ShowRewardAd(null, AdvertisingCallback, "TreasureBox_Gold_Speedup");
        }
    }

    /// <summary>
    /// Each ad subtracts adAwardTime from the wait, clamped at 0; for example, a wait of 600 with
    /// adAwardTime 900 becomes 0, so the box turns openable at once.
    /// </summary>
    private void AdvertisingCallback()
    {
        mboxData.timeConsuming -= ConfGame.Last().adAwardTime;
        if (mboxData.timeConsuming < 0)
        {
            mboxData.timeConsuming = 0;
        }

        SaveBoxData();

        RefreshInterface();
    }

    /// <summary>
    ///  保存单条数据
    /// </summary>
    private void SaveBoxData()
    {
        var boxData = BaseManager<MUserInfoManager>.Instance.userInfo.GetBoxInfo();

        //根据id把对应的数据替换
        for (var i = 0; i < boxData.Count; i++)
        {
            if (boxData[i].id == mboxData.id)
            {
                boxData[i] = mboxData;
                BaseManager<MUserInfoManager>.Instance.userInfo.SaveBoxInfo(boxData);
                break;
            }
        }
    }

    /// <summary>
    /// The reward is rolled from mboxData.type before ResetBoxData sets the type to None, so these
    /// steps must stay in this order; the open event fires before the reward panel pops up.
    /// </summary>
    private void OpenButtonClick()
    {
        // play sound
        SoundPlay.PlaySFX("openbox");
        // random reward.
        var arg = new BoxRandomReward().setData(mboxData.type).RandowReward();
        // reset box data
        ResetBoxData();
        EventManager.Fire(EventManagerType.OpenOnceTreasureMapBox,null);
        // pop window
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameAwardPanel, "publicpanel", arg);
    }

    #endregion

    private void ResetBoxData()
    {
        // Setting valid to 0 makes RefreshInterface draw this slot as empty until the record is
        // filled again.
        mboxData.type = MBox.MBoxType.None;
        mboxData.startTime = 0;
        mboxData.timeConsuming = 0;
        mboxData.valid = 0;
        SaveBoxData();
    }

    private void ResetBox()
    {
        // openButton is the component on openTransform, so hiding its object hides the open
        // control too.
        boxImage.gameObject.SetActive(false);
        timeTransform.gameObject.SetActive(false);
        speedUpTransform.gameObject.SetActive(false);
        openButton.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Clearing isInit and unsubscribing keep the static event manager from calling back into a
        // destroyed item.
        isInit = false;
        speedUpButton.onClick.RemoveListener(SpeedUpButtonClick);
        openButton.onClick.RemoveListener(OpenButtonClick);
        EventManager.Unsubscribe(EventManagerType.TreasureBoxDataChange, TreasureBoxDataChange);
        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
    }
}
