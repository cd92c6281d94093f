/*
 * Shows a level's goals in a pop-up panel that slides in, waits, and slides out again unless the
 * player taps to dismiss it early or watches a rewarded ad for three extra moves. Show rebuilds
 * the goal list and starts the slide-in. When the slide-in completes, a 2.5 s coroutine is started
 * that later calls HideAnimation. LateUpdate, OnADSucess and HideAnimation all use the Over and
 * _adSucess flags and the coroutine handle to decide whether the panel may still close. A
 * successful ad swaps the first view for a second one whose Continue button closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Solsalor.GameCore;


public class GameTargetPanel : PopBase
{
    /// <summary>
    /// Static, so other code can read whether the panel is up. Show sets it to false, and both the
    /// Continue button and the end of the slide-out set it back to true. LateUpdate does nothing
    /// while it is true.
    /// </summary>
    public static bool Over = true;

    private Transform  TargetContainer;
    private RectTransform thisRectTrans;
    private Button ad3MovesButton;

    /// <summary>
    /// The tap that presses the ad button also counts as a release in LateUpdate. This flag makes
    /// LateUpdate skip that one release instead of treating it as a tap that dismisses the panel.
    /// </summary>
    private bool _clickOnAdButton;

    private Transform tips;
    private Text addThreeText;

    private Transform FirstPart;
    private Transform SecondPart;
    private Button ContinueButton;

    private void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            thisRectTrans = GetComponent<RectTransform>();

            TargetContainer = transform.Find("First/BackGround/TargetContainer");
            ad3MovesButton = transform.Find("First/ADButton").GetComponent<Button>();
            ContinueButton = transform.Find("Second/ContinueButton/GreenImage").GetComponent<Button>();

            tips = transform.Find("First/Tip");
            addThreeText = tips.Find("Text").GetComponent<Text>();

            FirstPart = transform.Find("First");
            SecondPart = transform.Find("Second");

            ad3MovesButton.onClick.AddListener(onClickMore3Moves);
            ContinueButton.onClick.AddListener(OnContinueButton);
            base.Initialize();

            // These analytics events are reported only on the first Initialize of this instance.
            // They record that the panel opened and whether a rewarded ad was loaded at that
            // moment.
            BlastAnalytics.Analytics(BlastAnalytics.event_22001TBAD);
            
            if (AdManager.Instance.adForReward.IsLoaded())
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_22002TBAD);
            }
            else
            {
                BlastAnalytics.Analytics(BlastAnalytics.event_22003TBAD);
            }

            // Below level 6 the ad offer and its tip are hidden, so the panel can only close by
            // tap or by timeout.
            if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < 6)
            {
                tips.gameObject.SetActive(false);
                ad3MovesButton.gameObject.SetActive(false);
            }

        }
    }

    private void OnContinueButton()
    {
        Over = true;
        CloseTop();
    }

    private void onClickMore3Moves()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_22004TBAD);
        _clickOnAdButton = true;
        // onADOpen is passed as the open callback and OnADSucess as the reward callback. The extra
        // moves are granted only if OnADSucess is called.
        AdManager.Instance.ShowRewardAd(onADOpen, OnADSucess, "MoreThreeMove");
    }

    private void onADOpen()
    {
        BlastAnalytics.Analytics(BlastAnalytics.event_22005TBAD);
    }

    /// <summary>
    /// Set only in OnADSucess and never cleared in this class. Once it is set, LateUpdate ignores
    /// taps and the slide-in no longer starts the auto-hide.
    /// </summary>
    private bool _adSucess;

    private void OnADSucess()
    {
        _adSucess = true;

        if (hideCorutinue != null)
        {
            // Stops a pending auto-hide, so the panel stays up while the player reads the Continue
            // view.
            StopCoroutine(hideCorutinue);
        }

        // The three moves are added to the current session before the views switch, so the
        // Continue view appears only after the moves are granted.
        SessionInfo.current.AddMove(3);
        
        BlastAnalytics.Analytics(BlastAnalytics.event_22006TBAD);
        BlastAnalytics.Analytics(BlastAnalytics.event_22007TB);
        
        FirstPart.gameObject.SetActive(false);
        SecondPart.gameObject.SetActive(true);

        EventManager.Fire(EventManagerType.UseAddThreeMove, null);
    }
    
    public override void Show(object arg = null)
    {
        Initialize();
        Over = false;
        // Turned back on because HideAnimation disables the component. Without this, LateUpdate
        // would not run on a later Show.
        enabled = true;

        ShowAnimation();

        // Replaces the GoalItems with one new GoalItem per goal on every Show.
        GenerateGoals();

        SoundPlay.PlaySFX("goal_start");

        SetText();
        
        base.Show(arg);
    }

    private void SetText()
    {
        addThreeText.text = BaseManager<LanguageManager>.Instance.GetText(50006, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    public void GenerateGoals()
    {
        Utils.ForEach(Utils.AllChild(TargetContainer, false), x => Destroy(x.gameObject));
        var levelGoalInfo = BaseManager<LevelsManager>.Instance.currLevelDesign.goals;
        for (int i = 0; i < levelGoalInfo.Count; i++)
        {
            var goalItemPrefab = Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "GoalItem"));
            goalItemPrefab.transform.SetParent(TargetContainer);
            goalItemPrefab.transform.localPosition = Vector3.zero;
            goalItemPrefab.transform.localRotation = Quaternion.identity;
            goalItemPrefab.transform.localScale = Vector3.one;
            var goalItem = goalItemPrefab.GetComponent<GoalItem>();
            if (goalItem == null)
            {
                goalItem = goalItemPrefab.AddComponent<GoalItem>();
            }
            goalItem.SetData(levelGoalInfo[i]);
        }
    }

    protected override void ShowAnimation()
    {
        // Starts 750 units to the left and slides to centre in 0.5 s. Without a tap, the panel is
        // visible for 0.5 s in, 2.5 s waiting and 0.5 s out, 3.5 s in total.
        thisRectTrans.localPosition = new Vector3(-750f, 0f, 0f);

        Sequence mSequence = DOTween.Sequence();
        mSequence.Append(thisRectTrans.DOLocalMove(Vector3.zero, 0.5f).OnComplete(() =>
        {
            // Auto-hide is only armed once the slide-in has finished, 2.5 s later, and not once the
            // ad's reward has swapped in the Continue view.
            if (!_adSucess)
            {
                // The handle is kept so that a tap or an ad reward can stop this pending hide.
                hideCorutinue = StartCoroutine(CustomHideAnimation());
            }
        }));
    }

    private Coroutine hideCorutinue;

    protected IEnumerator CustomHideAnimation()
    {
        // Waits 2.5 s after the slide-in has finished.
        yield return new WaitForSeconds(2.5f);
            
        HideAnimation();
    }

    protected override void HideAnimation()
    {
        base.HideAnimation();
        // Taps are ignored once the panel is leaving, so it closes once.
        enabled = false;

        Sequence mSequence = DOTween.Sequence();
        // Slides 750 units to the right over 0.5 s. Over is set and the panel closed only after
        // that movement ends.
        mSequence.Append(thisRectTrans.DOLocalMove(new Vector3(750f, 0f, 0f), 0.5f)).OnComplete(() =>
        {
            Over = true;
            SoundPlay.PlaySFX("goal_start2");
            CloseTop();
        });
    }

    protected override void OnDestroy()
    {
        ad3MovesButton.onClick.RemoveListener(onClickMore3Moves);
        ContinueButton.onClick.RemoveListener(OnContinueButton);
        base.OnDestroy();
    }

    public void LateUpdate()
    {
        if (Over || _adSucess)
        {
            return;
        }

        // Any tap release anywhere while the panel is up dismisses it early, in place of the timed
        // auto-hide, until the ad's reward leaves only Continue.
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            // The release that came from pressing the ad button is used up here, and the panel
            // stays open.
            if (_clickOnAdButton)
            {
                _clickOnAdButton = false;
            }
            else
            {
                // The pending auto-hide is cancelled before hiding, so HideAnimation is not
                // started a second time 2.5 s later.
                if (hideCorutinue != null)
                {
                    StopCoroutine(hideCorutinue);
                }
                HideAnimation();
            }
        }
    }
}
