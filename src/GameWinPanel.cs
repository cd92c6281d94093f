/*
 * Runs the level-win pop-up. It shows the coin reward, offers a rewarded ad that multiplies the
 * reward, and on Continue goes either to the rate-us pop-up or back to the home scene. The first
 * Initialize builds an endlessly looping pulse on the multiplier badge, reports ad availability,
 * and shows an interstitial ad. SetAward chooses the badge that matches the multiplier
 * OnDoubleCoinSucess will later apply. OnDoubleCoinSucess changes LevelClearReward in LevelHelper
 * directly, so later readers of that value see the multiplied amount.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 游戏胜利界面
/// </summary>
public class GameWinPanel : PopBase
{
    /// <summary>
    /// title游戏胜利
    /// </summary>
    private Text titleText;

    /// <summary>
    /// continue继续
    /// </summary>
    private Text continueText;

    /// <summary>
    /// 金币数量
    /// </summary>
    private Text coinNumberText;

    /// <summary>
    /// 领取
    /// </summary>
    private Text collectText;

    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private int rewardTimes = 1;
    private Image doubleImage;
    /// <summary>
    /// 金币图标
    /// </summary>
    private Image coinImage;

    /// <summary>
    /// 继续
    /// </summary>
    private Button continueButton;

    /// <summary>
    /// 更多奖励
    /// </summary>
    private Button moreCoinButton;

    /// <summary>
    /// 加倍显示的容器
    /// </summary>
    private Transform rewardContainer;
    private Transform time2;
    private Transform time4;
    private Transform time8;
    private Transform coinTrans;
    private Transform shovelTrans;
    private Sequence seq;

    private void Start()
    {

    }
    /// <summary>
    /// 初始化资源
    /// </summary>
    public override void Initialize()
    {
        if (!isInit)
        {
            CloseButton = transform.Find("BaseBoard/ColseButton").GetComponent<Button>();
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            continueText = transform.Find("ContinueButton/GreenImage/ContinueText").GetComponent<Text>();
            coinNumberText = transform.Find("BgImage/AwardContainer/Coin/CoinNumberText").GetComponent<Text>();
            collectText = transform.Find("GetMoreCoin/Text").GetComponent<Text>();
            coinImage = transform.Find("BgImage/AwardContainer/Coin/CoinImage").GetComponent<Image>();
            continueButton = transform.Find("ContinueButton/GreenImage").GetComponent<Button>();
            moreCoinButton = transform.Find("GetMoreCoin").GetComponent<Button>();
            rewardContainer = transform.Find("GetMoreCoin/RewardTime");
            time2= transform.Find("GetMoreCoin/RewardTime/RewardTime2");
            time4 = transform.Find("GetMoreCoin/RewardTime/RewardTime4");
            time8 = transform.Find("GetMoreCoin/RewardTime/RewardTime8");
            coinTrans = transform.Find("BgImage/AwardContainer/Coin");
            shovelTrans = transform.Find("BgImage/AwardContainer/Shovel");

            // One cycle of the pulse is a 0.7 s pause, a 0.6 s scale-up to 1.3 times the start
            // scale, then a 0.6 s return, 1.9 s in total. SetLoops(-1) repeats it until OnDestroy
            // kills it.
            Vector3 startScale = rewardContainer.transform.localScale;
            Tweener bigger = rewardContainer.transform.DOScale(startScale * 1.3f, 0.6f);
            Tweener normal = rewardContainer.transform.DOScale(startScale, 0.6f);
            seq = DOTween.Sequence();
            seq.AppendInterval(0.7f);
            seq.Append(bigger);
            seq.Append(normal);
            seq.SetLoops(-1);
            RegisterEvent();
            base.Initialize();

            BlastAnalytics.Analytics(BlastAnalytics.event_21001TBAD);
            
            
            if (AdManager.Instance.adForReward.IsLoaded())
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_21002TBAD);
            }
            else
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_21003TBAD);
            }
		
            if (AdManager.Instance.adInterstitial.IsLoaded())
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_31001TBAD);
            }
            else
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_31002TBAD);
            }
            
            // An interstitial is requested once, on the first Initialize. Its callback only
            // reports an analytics event.
            AdManager.Instance.adInterstitial.Show(() =>
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_31003TBAD);
            }, "GameWin");
        }
    }

    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(ContinueButtonClick);
        continueButton.onClick.AddListener(ContinueButtonClick);
        moreCoinButton.onClick.AddListener(onClickMoreCoinButton);
    }

    private void UnRegisterEvent()
    {
        // All listeners on the close button are removed, not only the one added in RegisterEvent.
        CloseButton.onClick.RemoveAllListeners();
        continueButton.onClick.RemoveListener(ContinueButtonClick);
        moreCoinButton.onClick.RemoveListener(onClickMoreCoinButton);
    }

    private void onClickMoreCoinButton()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_21004TBAD);

        // The reward callback is OnDoubleCoinSucess. Tapping the button only reports the click and
        // requests the ad.
        AdManager.Instance.ShowRewardAd(OnADOpen, OnDoubleCoinSucess, "MoreRewardInWinPanel");
    }

    public void OnADOpen()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_21005TBAD);
    }

    public void OnDoubleCoinSucess()
    {
        int times = 4;
        var rewardNum = BaseManager<LevelHelper>.Instance.LevelClearReward;
        // The 66 threshold matches SetAward's badge choice. For example, a reward of 50 is
        // multiplied by 8 to give 400, and a reward of 70 is multiplied by 4 to give 280.
        if(rewardNum>=66)
        {
           times = 4;
        }
        else
        {
            times = 8;
        }
        BaseManager<LevelHelper>.Instance.LevelClearReward *= times;
        // The effect receives the already multiplied amount.
        StartCoroutine(PlayDoubleEffect(BaseManager<LevelHelper>.Instance.LevelClearReward));

        coinNumberText.text = BaseManager<LevelHelper>.Instance.LevelClearReward.ToString();

        Dictionary<string, int> eventData = new Dictionary<string, int>();
        eventData["level"] = BaseManager<MUserInfoManager>.Instance.userInfo.Level;
        BlastAnalytics.Analytics(BlastAnalytics.event_21007TB, eventData);

        BlastAnalytics.Analytics(BlastAnalytics.event_21006TBAD);
        
        // The button is hidden after the reward, so the multiplier can be applied only once per
        // panel.
        moreCoinButton.gameObject.SetActive(false);

        SoundPlay.PlaySFX("collectCoin");
    }
    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="arg"></param>
    public override void Show(object arg = null)
    {
        Initialize();
        ShowAnimation();
        RefreshInterface(arg);
        SoundPlay.PlaySFX("game_win");
        base.Show(arg);
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshInterface(object arg = null)
    {
        // Already called by Show, and guarded by isInit, so this second call does no new setup.
        Initialize();
        SetAward();
        titleText.text = BaseManager<LanguageManager>.Instance.GetText(50000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        collectText.text = BaseManager<LanguageManager>.Instance.GetText(50003,BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    private void SetAward()
    {
        // The shovel is shown only when the treasure map is not hidden, the player is above level
        // 11, and they have at least one shovel. In that case the coin icon shrinks to 0.8 to
        // share the space.
        if (!MonoSingleton<DebugConfig>.Instance.hideTreasureMap && BaseManager<MUserInfoManager>.Instance.userInfo.Level > 11)
        {
            if (BaseManager<MUserInfoManager>.Instance.userInfo.Shovel > 0)
            {
                shovelTrans.gameObject.SetActive(true);
                coinImage.transform.localScale =new Vector3(0.8f, 0.8f, 0.8f);
            }
            else
            {
                shovelTrans.gameObject.SetActive(false);
                coinImage.transform.localScale = Vector3.one;
            }
        }
        else
        {
            shovelTrans.gameObject.SetActive(false);
            coinImage.transform.localScale = Vector3.one;
        }
        coinNumberText.text = BaseManager<LevelHelper>.Instance.LevelClearReward.ToString();
        // The badge shown here matches the multiplier OnDoubleCoinSucess will apply. The 2x badge
        // is never shown.
        if (BaseManager<LevelHelper>.Instance.LevelClearReward >= 66)
        {
            time8.gameObject.SetActive(false);
            time4.gameObject.SetActive(true);
            time2.gameObject.SetActive(false);
        }
        else
        {
            time8.gameObject.SetActive(true);
            time4.gameObject.SetActive(false);
            time2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击默认继续
    /// </summary>
    private void ContinueButtonClick()
    {
        // Levels 1, 51, 101 and so on open the rate-us pop-up. For example, level 51 gives 50 % 50
        // = 0. Every other level switches to the home scene.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level > 0 && (BaseManager<MUserInfoManager>.Instance.userInfo.Level - 1) % 50 == 0)//过关后弹出Rate us
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameRateUsPanel, "publicpanel");
        }
        else
        {
            MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Home, true);
        }
    }

    protected override void OnDestroy()
    {
        // Kills the looping pulse before the panel is destroyed.
        seq.Kill();
        UnRegisterEvent();
        base.OnDestroy();
    }

    private IEnumerator<UnityEngine.WaitForSeconds> PlayDoubleEffect(int coins)
    {
        // Coins fly to the bonus target of the current level's top bar, using only its x and y.
        Transform coinTarget = LevelStart.main.levelTop.bonusTarget;
        Vector2 point = new Vector2(coinTarget.position.x, coinTarget.position.y);
       
        int c = 0;
        // One coin effect is spawned for every 10 coins, capped at 8 by the counter, at 0.2 s
        // intervals. For example, 50 coins spawn 5 effects, 400 coins spawn 8, and under 10 coins
        // spawn none.
        for (int i = 0; i < coins / 10; i++)
        {
            c++;
            if (c > 8)
            {
                break;
            }
            GameObject effectCoin = EffectManager.Instance().ShowFightOnceEffect("GoldRotation-FX_Win",3f,true,null,8);
            effectCoin.transform.position = coinImage.transform.position;
            effectCoin.transform.DOMove(point, 0.5f).SetEase(Ease.Flash);

            
            yield return new WaitForSeconds(0.2f);
        }

        
    }
}
