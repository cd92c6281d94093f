/*
 * Runs the super chest reward reveal for up to six rewards. Show prepares the reward pool and
 * plays a bounce on the chest, and only then makes the chest clickable. Opening the chest plays a
 * squash, light and white-flash animation and then generates the first card. Each card flies in,
 * flips to show a random pick taken from SuperChestRandomReward.RewardOriginList, and then either
 * re-enables the tap-to-turn button or, after the sixth card, starts the full reveal. An idle
 * timer also starts the full reveal five seconds after the last tap. Collect grants every entry in
 * FinalRewardList and closes the panel.
 */
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameSuperChestRewardPanel : PopBase
{
    private Text titleText;
    private Text remainAwardText;
    private Text collectText;
    private Button collectButton;
    private Button chestButton;
    private Button turnCardButton;
    private Image chestImage;
    private Image lightImage;
    private Image whiteImage;
    private Image backgroundImage;
    private Sprite chestOpenSprite;

    private Vector3 chestImageOriginPos;
    private Vector3 originPos;
    private Vector3 destinationPos;

    private Transform middleTrans;
    private Transform showAwardTrans;
    /// <summary>
    /// Filled in Initialize with slots Container1 to Container6. The final reveal puts one clone in
    /// each slot and reads FinalRewardList at the same index.
    /// </summary>
    private List<Transform> cardContainer = new List<Transform>();

    /// <summary>
    /// The single card reused for every turn. GenerateCard resets it, and the final reveal uses it
    /// as a template for its clones.
    /// </summary>
    private GameObject cardItemGo;
    private Transform selectBg;
    private Transform boosterIcon;

    private const int AWARDCOUNT = 6;
    /// <summary>
    /// Number of cards generated so far, from 0 up to AWARDCOUNT. It is used for the
    /// remaining-items text and to detect the last card.
    /// </summary>
    private int turnCardCount;

    /// <summary>
    /// Set once the sixth card is generated. PlayTurnCardAnim then starts the full reveal instead
    /// of re-enabling the turn button.
    /// </summary>
    private bool ShowAllAward = false;
    /// <summary>
    /// Arms the idle timer in Update. It is set when the chest is clicked and cleared as soon as
    /// the full reveal starts.
    /// </summary>
    private bool AfterFiveSecondShowAward = false;

    private const float FIVESECOND = 5f;
    private float timer = 0f;

    private void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        // Start and Show both call this method, so the guard keeps the lookups and listener
        // registration to a single run.
        if (isInit == false)
        {
            turnCardCount = 0;

            ShowAllAward = false;
            AfterFiveSecondShowAward = false;
            timer = 0f;

            chestImage = transform.Find("BaseBoard/InitPartContainer/ChestImage").GetComponent<Image>();
            lightImage = transform.Find("BaseBoard/InitPartContainer/ChestImage/Light").GetComponent<Image>();
            whiteImage = transform.Find("BaseBoard/InitPartContainer/WhiteImage").GetComponent<Image>();

            backgroundImage = transform.Find("BaseBoard/InitPartContainer/Background").GetComponent<Image>();
            titleText = transform.Find("BaseBoard/ShowAwardContainer/RewardText").GetComponent<Text>();

            remainAwardText = transform.Find("BaseBoard/MiddlePartContainer/RemainText").GetComponent<Text>();
            collectText = transform.Find("BaseBoard/ShowAwardContainer/CollectButton/GreenImage/CollectText").GetComponent<Text>();
            collectButton = transform.Find("BaseBoard/ShowAwardContainer/CollectButton/GreenImage").GetComponent<Button>();

            chestButton = chestImage.GetComponent<Button>();
            turnCardButton = backgroundImage.GetComponent<Button>();

            // The open-chest sprite is loaded here and swapped onto the chest at the midpoint of
            // PlayChestOpenAnim.
            chestOpenSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "superchest_02");

            // Captured before any tween runs, so the bounce and open animations can return the
            // chest to this resting position.
            chestImageOriginPos = chestImage.transform.localPosition;
            originPos = transform.Find("BaseBoard/MiddlePartContainer/OriginPoint").localPosition;
            destinationPos = transform.Find("BaseBoard/MiddlePartContainer/DestinationPoint").localPosition;

            middleTrans = transform.Find("BaseBoard/MiddlePartContainer");
            showAwardTrans = transform.Find("BaseBoard/ShowAwardContainer");
            cardItemGo = transform.Find("BaseBoard/CardItem").gameObject;

            for (int i = 0; i < AWARDCOUNT; i++)
            {
                Transform cardTrans = transform.Find("BaseBoard/ShowAwardContainer/Container" + (i + 1));
                cardContainer.Add(cardTrans);
            }

            // Both buttons stay disabled until an animation finishes and enables them, so no click
            // can land mid-animation.
            chestButton.interactable = false;
            turnCardButton.interactable = false;

            lightImage.gameObject.SetActive(false);
            whiteImage.gameObject.SetActive(false);
            backgroundImage.gameObject.SetActive(false);
            middleTrans.gameObject.SetActive(false);
            showAwardTrans.gameObject.SetActive(false);
            collectButton.transform.parent.gameObject.SetActive(false);
            cardItemGo.SetActive(false);

            RegisterEvent();

            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        chestButton.onClick.AddListener(ClickOpenChestButton);
        collectButton.onClick.AddListener(CollectButtonClick);
        turnCardButton.onClick.AddListener(TrunCardButtonClick);
    }

    private void UnRegisterEvent()
    {
        collectButton.onClick.RemoveListener(CollectButtonClick);
        chestButton.onClick.RemoveListener(ClickOpenChestButton);
        turnCardButton.onClick.RemoveListener(TrunCardButtonClick);
    }

    public override void Show(object arg = null)
    {
        // The reward pool is initialised before PlayInitAnim. The chest only becomes clickable
        // when that animation completes, so no card can be drawn from an unprepared pool.
        ShowAnimation();

        Initialize();

        RefreshPanel();

        base.Show(arg);

        SuperChestRandomReward.Instance.Init();

        PlayInitAnim();
    }

    private void Update()
    {
        FiveSecondAutoShowAllAward();
    }

    private void FiveSecondAutoShowAllAward()
    {
        if (!AfterFiveSecondShowAward)
        {
            return;
        }

        // The timer counts from the chest click and restarts on each turn tap. For example, if no
        // tap comes within 5 seconds, the reveal starts on the first frame where the timer reaches
        // 5.
        timer += Time.deltaTime;
        if (timer >= FIVESECOND)
        {
            // Disabled first so that a tap during the reveal's wait cannot generate another card.
            turnCardButton.interactable = false;
            AfterFiveSecondShowAward = false;
            timer = 0;

            StartCoroutine(ShowAllCardAward());
        }
    }

    private void PlayInitAnim()
    {
        Sequence initSequence = DOTween.Sequence();
        // Squash, then stretch while hopping 70 units up, land, and settle, for about 0.58 s in
        // total. The completion snaps the scale and position exactly and enables the chest.
        initSequence.Append(chestImage.transform.DOScale(new Vector3(1.1f, 0.77f, 1f), 0.12f));
        initSequence.Append(chestImage.transform.DOScale(new Vector3(0.86f, 1.12f, 1f), 0.12f));
        initSequence.Join(chestImage.transform.DOLocalMoveY(chestImageOriginPos.y + 70f, 0.1f));
        initSequence.Append(chestImage.transform.DOLocalMoveY(chestImageOriginPos.y, 0.12f));
        initSequence.Append(chestImage.transform.DOScale(new Vector3(1.05f, 0.89f, 1f), 0.12f));
        initSequence.Append(chestImage.transform.DOScale(Vector3.one, 0.1f));
        initSequence.OnComplete(()=> {
            chestImage.transform.localScale = Vector3.one;
            chestImage.transform.localPosition = chestImageOriginPos;
            chestButton.interactable = true;
        });
    }

    private void PlayChestOpenAnim()
    {
        Sequence openSequence = DOTween.Sequence();
        openSequence.Append(chestImage.transform.DOScale(new Vector3(1.1f, 0.73f, 1f), 0.1f));
        openSequence.Append(chestImage.transform.DOScale(new Vector3(1.1f, 0.75f, 1f), 0.12f));
        openSequence.Append(chestImage.transform.DOScale(new Vector3(1.1f, 0.73f, 1f), 0.1f));
        openSequence.Append(chestImage.transform.DOScale(new Vector3(1.1f, 0.75f, 1f), 0.12f));
        openSequence.AppendInterval(0.08f);
        // At the bottom of the squash the sprite changes to the open chest. The white overlay is
        // set fully transparent before activation, so it does not flash at full opacity.
        openSequence.Append(chestImage.transform.DOScale(new Vector3(0.8f, 0.99f, 1f), 0.12f).OnComplete(()=> {
            chestImage.sprite = chestOpenSprite;
            lightImage.gameObject.SetActive(true);
            whiteImage.GetComponent<CanvasGroup>().alpha = 0f;
            whiteImage.gameObject.SetActive(true);
        }));
        openSequence.Append(chestImage.transform.DOLocalMoveY(chestImageOriginPos.y + 75f, 0.1f));
        openSequence.Append(chestImage.transform.DOScale(Vector3.one, 0.1f));

        // The light grows, then the white overlay fades in over 0.4 s to hide the chest. It fades
        // out again to uncover the background and the card area.
        openSequence.Append(lightImage.transform.DOScale(3.2f, 0.3f));
        openSequence.Append(DOTween.To(() => { return whiteImage.GetComponent<CanvasGroup>().alpha; }, value => { whiteImage.GetComponent<CanvasGroup>().alpha = value; }, 1f, 0.4f).OnComplete(()=> {
            chestImage.gameObject.SetActive(false);
        }));

        openSequence.Append(DOTween.To(() => { return whiteImage.GetComponent<CanvasGroup>().alpha; }, value => { whiteImage.GetComponent<CanvasGroup>().alpha = value; }, 0f, 0.1f).OnComplete(()=> {
            backgroundImage.gameObject.SetActive(true);
            middleTrans.gameObject.SetActive(true);
        }));
        // Runs after every tween above, about 1.64 s after the click. That time already counts
        // against the five-second idle timer.
        openSequence.AppendCallback(()=> {
            StartCoroutine(GenerateCard());
        });
    }

    private IEnumerator GenerateCard(bool playSound = false)
    {
        // For example, the first call raises the count to 1 and shows 5 remaining. The sixth call
        // raises it to 6, sets ShowAllAward and shows 0.
        turnCardCount++;
        if (turnCardCount >= AWARDCOUNT)
        {
            ShowAllAward = true;
        }

        ShowRemainAwardCount(turnCardCount);

        // The same card object is reused, so its scale, position, rotation and revealed parts are
        // reset before each flight.
        cardItemGo.transform.localScale = Vector3.zero;
        cardItemGo.transform.localPosition = originPos;
        cardItemGo.transform.localRotation = Quaternion.identity;
        // These fields are refreshed here because PlayTurnCardAnim reveals them in its midpoint
        // callback.
        selectBg = cardItemGo.transform.Find("SelectBg");
        boosterIcon = cardItemGo.transform.Find("BoosterIcon");
        selectBg.gameObject.SetActive(false);
        boosterIcon.gameObject.SetActive(false);
        cardItemGo.SetActive(true);

        // playSound is false for the first card, which GenerateCard starts automatically after
        // opening. Taps pass true.
        StartCoroutine(PlayCardFlyAnim(cardItemGo.transform, playSound));

        yield return new WaitForSeconds(0.1f);
    }

    private IEnumerator PlayCardFlyAnim(Transform flyTrans, bool playSound)
    {
        if (playSound)
        {
            SoundPlay.PlaySFX("turnSuperCard");
        }

        Sequence flySequence = DOTween.Sequence();
        flySequence.Append(flyTrans.DOLocalMove(destinationPos, 0.3f));
        flySequence.Join(flyTrans.DOScale(0.2f, 0.3f));
        // Append returns the sequence, so this OnComplete fires after the move and both scale
        // steps, not after the last scale alone.
        flySequence.Append(flyTrans.DOScale(1f, 0.3f)).OnComplete(()=> {
            flyTrans.localScale = Vector3.one;
            StartCoroutine(PlayTurnCardAnim(flyTrans));
        });

        yield return null;
    }

    private IEnumerator PlayTurnCardAnim(Transform cardTrans)
    {
        Sequence turnCardSequence = DOTween.Sequence();
        // Squeezing X to 0.1 makes the card look edge-on. The reward is chosen and drawn at that
        // moment so the flip appears to reveal it.
        turnCardSequence.Append(cardTrans.DOScaleX(0.1f, 0.15f).OnComplete(() => {
            selectBg.gameObject.SetActive(true);
            boosterIcon.gameObject.SetActive(true);

            // Random.Range with ints excludes the upper bound, so the index is always within the
            // list. The entry is removed afterwards so it cannot be picked again.
            int randomIndex = Random.Range(0, SuperChestRandomReward.Instance.RewardOriginList.Count);
            KeyValuePair<int, int> selectedReward = SuperChestRandomReward.Instance.RewardOriginList[randomIndex];
            SuperChestRandomReward.Instance.FinalRewardList.Add(selectedReward);

            boosterIcon.GetComponent<Image>().sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", ChestRandomReward.Instance.RewardIcon[selectedReward.Key]);
            boosterIcon.GetComponent<Image>().SetNativeSize();
            boosterIcon.Find("Count").GetComponent<Text>().text = "+" + selectedReward.Value;

            SuperChestRandomReward.Instance.RewardOriginList.RemoveAt(randomIndex);
        }));
        turnCardSequence.Append(cardTrans.DOScaleX(1f, 0.1f));
        // After the sixth flip the full reveal starts. Otherwise the player may tap for the next
        // card.
        turnCardSequence.OnComplete(()=> {
            if (ShowAllAward)
            {
                StartCoroutine(ShowAllCardAward());
            }
            else
            {
                turnCardButton.interactable = true;
            }
        });

        yield return null;
    }

    private void RefreshPanel()
    {
        ShowRemainAwardCount(turnCardCount);
        // The label is fetched by text id in the cached language setting.
        collectText.text = BaseManager<LanguageManager>.Instance.GetText(140008, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    private void ShowRemainAwardCount(int count)
    {
        // For example, a count of 2 gives "Items remaining : 4".
        remainAwardText.text = "Items remaining : " + (AWARDCOUNT - count);
    }

    private void CollectButtonClick()
    {
        // The prize acceptance and the task reset happen before GiveAward, which grants the
        // rewards and closes the panel.
        MonoSingleton<TaskManager>.Instance.SuperAcceptPrize();
        BaseManager<MUserInfoManager>.Instance.userInfo.ResetSuperChestTaskData();
        GiveAward();
    }

    private void ClickOpenChestButton()
    {
        // Disabled right away so that a second click cannot restart the open animation.
        chestButton.interactable = false;

        SoundPlay.PlaySFX("openSuperChest");
        PlayChestOpenAnim();

        AfterFiveSecondShowAward = true;
        timer = 0f;
    }

    private void TrunCardButtonClick()
    {
        // Each tap restarts the five-second idle window.
        timer = 0f;

        turnCardButton.interactable = false;

        StartCoroutine(GenerateCard(true));
    }

    private IEnumerator ShowAllCardAward()
    {
        // Cleared before the wait so that Update cannot start a second reveal during the 0.5 s
        // delay.
        AfterFiveSecondShowAward = false;
        yield return new WaitForSeconds(0.5f);
        // Rewards never turned are appended after those already picked. For example, if two cards
        // were turned, the remaining entries follow those two, and the player still receives them
        // all.
        if (SuperChestRandomReward.Instance.RewardOriginList.Count > 0)
        {
            SuperChestRandomReward.Instance.FinalRewardList.AddRange(SuperChestRandomReward.Instance.RewardOriginList);
        }

        cardItemGo.SetActive(false);
        middleTrans.gameObject.SetActive(false);
        // The remaining-items text is zeroed and then popped to 0.25 and back to 1. Only after
        // that do the cards appear.
        remainAwardText.transform.localScale = Vector3.zero;

        showAwardTrans.gameObject.SetActive(true);
        Sequence showAwardSequence = DOTween.Sequence();
        showAwardSequence.Append(remainAwardText.transform.DOScale(0.25f, 0.2f));
        showAwardSequence.Append(remainAwardText.transform.DOScale(1f, 0.2f));
        showAwardSequence.OnComplete(()=> {
            StartCoroutine(PlayShowAllAwardAnim());
        });
    }

    private IEnumerator PlayShowAllAwardAnim()
    {
        // Each slot reads FinalRewardList[i], so the list must hold at least as many entries as
        // cardContainer has slots.
        for (int i = 0; i < cardContainer.Count; i++)
        {
            GameObject cardGo = Instantiate(cardItemGo);
            cardGo.transform.SetParent(cardContainer[i]);
            KeyValuePair<int, int> award = SuperChestRandomReward.Instance.FinalRewardList[i];
            cardGo.transform.Find("SelectBg").gameObject.SetActive(true);
            Transform icon = cardGo.transform.Find("BoosterIcon");
            icon.gameObject.SetActive(true);
            icon.GetComponent<Image>().sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", ChestRandomReward.Instance.RewardIcon[award.Key]);
            icon.GetComponent<Image>().SetNativeSize();
            icon.Find("Count").GetComponent<Text>().text = "+" + award.Value;

            cardGo.transform.localScale = Vector3.zero;
            // A local position of zero centres each clone in its slot container.
            cardGo.transform.localPosition = Vector3.zero;
            cardGo.transform.localRotation = Quaternion.identity;
            cardGo.SetActive(true);

            StartCoroutine(PlayCardScaleAnim(cardGo.transform, i));

            // Cards appear 0.18 s apart, so each one's pop and sound are staggered.
            yield return new WaitForSeconds(0.18f);
        }
    }

    private IEnumerator PlayCardScaleAnim(Transform cardTrans, int index)
    {
        SoundPlay.PlaySFX("showSuperAward");

        Sequence scaleSequence = DOTween.Sequence();
        scaleSequence.Append(cardTrans.DOScale(0.5f, 0.2f));
        scaleSequence.Append(cardTrans.DOScale(1f, 0.2f));
        scaleSequence.OnComplete(()=> {
            cardTrans.localScale = Vector3.one;
            // Only the card with the last index shows the Collect button, so it appears after the
            // final pop.
            if (index >= cardContainer.Count - 1)
            {
                collectButton.transform.parent.gameObject.SetActive(true);
            }
        });

        yield return null;
    }

    private void GiveAward()
    {
        foreach (KeyValuePair<int, int> kv in SuperChestRandomReward.Instance.FinalRewardList)
        {
            // The key is the reward type and the value is the amount. Keys that match no case are
            // skipped.
            switch (kv.Key)
            {
                case (int)EnumCashTypePop.Coin:
                    BaseManager<MUserInfoManager>.Instance.AddCoin(kv.Value);
                    break;
                case (int)EnumCashTypePop.Life:
                    BaseManager<MLifeManager>.Instance.AddLife(kv.Value, true);
                    break;
                case (int)EnumBooster.Cannon:
                case (int)EnumBooster.Compass:
                case (int)EnumBooster.MapFragment:
                case (int)EnumBooster.Swap:
                case (int)EnumCashTypePop.BoosterHammer:
                case (int)EnumCashTypePop.BoosterRefresh:
                case (int)EnumCashTypePop.BoosterToys:
                    BaseManager<MUserInfoManager>.Instance.userInfo.AddGoodsCount(kv.Key, kv.Value);
                    break;
            }
        }

        // Closes the panel only after every reward has been granted.
        CloseTop();
    }

    protected override void OnDestroy()
    {
        // Resets all state and clears the shared reward singleton, so the next panel starts from
        // an empty pool.
        turnCardCount = 0;
        timer = 0f;
        AfterFiveSecondShowAward = false;
        ShowAllAward = false;
        cardContainer.Clear();
        SuperChestRandomReward.Instance.Clear();

        UnRegisterEvent();

        base.OnDestroy();
    }
}
