/*
 * Opens a treasure chest and deals five reward cards from it. Show stores the chest passed as its
 * argument and initializes the panel. It then has ChestRandomReward calculate rewards for the
 * chest type and plays a squash-and-stretch chest animation. When that animation ends,
 * GenerateCard spawns one CardItem per container at 0.1 s intervals. Each card flies to its
 * container and starts an endless waggle. AnimationCompleteAction, which collects every card's
 * AnimationComplete, is fired once the last card lands. Cards report picks through
 * SelectedCallback. When the number of picks reaches the chest's award count, the remaining cards
 * turn over and the collect button pops in. Collect then grants FinalRewardList and closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Collections;

public class GameRewardCardPanel : PopBase
{
    private Text titleText;
    private Text collectText;

    private Button collectButton;

    private Transform selectContainer;
    private Image mask;
    private Image chestImage;
    private Image lightImage;
    private Sprite chestCloseSprite;
    private Sprite chestOpenSprite;

    /// <summary>
    /// A multicast delegate with one AnimationComplete handler per spawned card. It is invoked with
    /// true when the last card lands and with false when the null-pick count reaches the award
    /// count.
    /// </summary>
    private Action<bool> AnimationCompleteAction;
    private List<Transform> cardContainer = new List<Transform>();
    private List<CardItem> cardList = new List<CardItem>();

    private MTreasureChestInfo chestInfo;
    private Sequence chestSequence;

    private Vector3 originPos;

    /// <summary>
    /// Counts card picks that came with a transform. It is compared against chestInfo.GetAwardCount
    /// in SelectedCallback.
    /// </summary>
    private int turnCardCount = 0;
    /// <summary>
    /// Counts SelectedCallback calls made with a null transform. It is compared against the same
    /// award count.
    /// </summary>
    private int tempTurnCardCount = 0;

    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            turnCardCount = 0;
            tempTurnCardCount = 0;

            selectContainer = transform.Find("BaseBoard/SelectContainer");
            mask = transform.Find("BaseBoard/SelectContainer/Mask").GetComponent<Image>();
            chestImage = transform.Find("BaseBoard/ChestImage").GetComponent<Image>();
            lightImage = transform.Find("BaseBoard/ChestImage/Light").GetComponent<Image>();
            titleText = transform.Find("BaseBoard/RewardText").GetComponent<Text>();
            collectText = transform.Find("BaseBoard/CollectButton/GreenImage/CollectText").GetComponent<Text>();
            collectButton = transform.Find("BaseBoard/CollectButton/GreenImage").GetComponent<Button>();

            mask.gameObject.SetActive(false);
            lightImage.gameObject.SetActive(false);
            collectButton.transform.parent.gameObject.SetActive(false);

            // Container1 to Container5 are collected in order. The size of this list sets how many
            // cards GenerateCard spawns and which index counts as the last card.
            for (int i = 0; i < 5; i++)
            {
                Transform container = transform.Find("BaseBoard/Container" + (i + 1));
                cardContainer.Add(container);
            }

            // The resting chest position is stored so the open animation can raise the chest
            // relative to it and snap it back afterwards.
            originPos = chestImage.transform.localPosition;

            GetChestSpriteByType();
            RegisterEvent();
            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        collectButton.onClick.AddListener(CollectButtonClick);
    }

    private void UnRegisterEvent()
    {
        collectButton.onClick.RemoveListener(CollectButtonClick);
    }

    #region Init

    private void GetChestSpriteByType()
    {
        // Sprites load only when chestInfo is already set. They therefore depend on Show having
        // assigned the chest before the first Initialize call reaches this method.
        if (chestInfo != null)
        {
            if (chestInfo.type == MTreasureChestInfo.MChestType.NormalChest)
            {
                chestCloseSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "normalclose");
                chestOpenSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "normalopen");
            }
            else if (chestInfo.type == MTreasureChestInfo.MChestType.RareChest)
            {
                chestCloseSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "rareclose");
                chestOpenSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "rareopen");
            }
            else
            {
                chestCloseSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "legendclose");
                chestOpenSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "legendopen");
            }
            chestImage.sprite = chestCloseSprite;
            // The chest is resized to the pixel size of the chosen sprite, because each chest type
            // uses its own closed and open sprites.
            chestImage.SetNativeSize();
        }
    }

    public override void Show(object arg = null)
    {
        if (arg != null)
        {
            // The argument is cast directly, so a non-chest object throws. With a null argument,
            // the chest from the previous Show is kept.
            chestInfo = (MTreasureChestInfo)arg;
        }

        ShowAnimation();
        Initialize();
        RefreshPanel();
        base.Show(arg);
        // Rewards are calculated for this chest type before any card exists. GiveAward later reads
        // the resulting FinalRewardList.
        ChestRandomReward.Instance.SetChestType(chestInfo.type).CalcRewardData();
        PlayChestOpenAnim();
        SoundPlay.PlaySFX("openchest");
    }

    private void PlayChestOpenAnim()
    {
        // Every step takes 0.1 s. The chest scales to 1.15, flattens to 1.33×0.99, then stretches
        // to 1.05×1.27 while rising 12 units. It stretches further to 1.05×1.35 while rising 24
        // units, then settles back to 1.15.
        chestSequence = DOTween.Sequence();

        chestSequence.Append(chestImage.transform.DOScale(1.15f, 0.1f));
        chestSequence.Append(chestImage.transform.DOScale(new Vector3(1.33f, 0.99f, 1f), 0.1f));
        chestSequence.Append(chestImage.transform.DOScale(new Vector3(1.05f, 1.27f, 1f), 0.1f));
        chestSequence.Join(chestImage.transform.DOLocalMoveY(originPos.y + 12, 0.1f));
        chestSequence.Append(chestImage.transform.DOScale(new Vector3(1.05f, 1.35f, 1f), 0.1f));
        // Join returns chestSequence, so this OnComplete belongs to the whole sequence. The open
        // sprite and light therefore appear when the entire sequence finishes, just after the
        // AppendCallback below.
        chestSequence.Join(chestImage.transform.DOLocalMoveY(originPos.y + 24, 0.1f)).OnComplete(
            () =>
            {
                chestImage.sprite = chestOpenSprite;
                lightImage.gameObject.SetActive(true);
            }
        );
        chestSequence.Append(chestImage.transform.DOScale(1.15f, 0.1f));
        chestSequence.AppendCallback(() =>
        {
            // Scale and position are snapped to exact values so the cards, which start at the
            // chest's localPosition, spawn from its resting spot.
            chestImage.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
            chestImage.transform.localPosition = originPos;
            StartCoroutine(GenerateCard());
        });
    }

    private IEnumerator GenerateCard()
    {
        // Cards are staggered 0.1 s apart. With five containers, the last card starts about 0.4 s
        // after the first, and each flight lasts 0.6 s.
        for (int i = 0; i < cardContainer.Count; i++)
        {
            GameObject cardGo = GameObject.Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "CardItem"));
            // The card starts as a child of the panel at scale zero. It is re-parented to its
            // container only when it lands.
            cardGo.transform.SetParent(transform);
            cardGo.transform.localScale = Vector3.zero;
            cardGo.transform.localPosition = chestImage.transform.localPosition;
            cardGo.transform.localRotation = Quaternion.identity;

            var cardItem = cardGo.GetComponent<CardItem>();
            cardItem.SetData(chestInfo.type, SelectedCallback);

            // Handlers are added with += and are never removed here, so every card spawned in this
            // panel's lifetime stays subscribed.
            AnimationCompleteAction += cardItem.AnimationComplete;
            if (!cardList.Contains(cardItem))
            {
                cardList.Add(cardItem);
            }
            StartCoroutine(PlayCardFlyAnim(cardGo.transform, cardContainer[i], i));
            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// The coroutine yields once and nothing more. The tween it creates runs on its own after that.
    /// </summary>
    private IEnumerator PlayCardFlyAnim(Transform flyTrans, Transform parent, int index)
    {
        SoundPlay.PlaySFX("flycard");
        Sequence flySequence = DOTween.Sequence();
        // The card moves in world space to its container while growing from scale 0 to 1 over the
        // same 0.6 s.
        flySequence.Append(flyTrans.DOMove(parent.position, 0.6f));
        flySequence.Join(flyTrans.DOScale(1, 0.6f)).OnComplete(() =>
        {
            flyTrans.localScale = Vector3.one;
            // worldPositionStays keeps the card where it landed while it becomes a child of the
            // container.
            flyTrans.SetParent(parent, true);
            PlayWaggleAnim(flyTrans);
            // All flights share the same duration and start in index order, so the card with the
            // highest index lands last and fires the completion event. With five containers, that
            // is index 4.
            if (index >= cardContainer.Count - 1)
            {
                if (AnimationCompleteAction != null)
                {
                    AnimationCompleteAction(true);
                }
            }
        });
        yield return null;
    }

    /// <summary>
    /// The waggle loops forever in four 0.38 s steps, so one cycle takes 1.52 s. The card tilts 1°
    /// while dropping 6 units, returns, tilts -1° while dropping again, and returns.
    /// </summary>
    private void PlayWaggleAnim(Transform t)
    {
        Vector3 originPosition = t.localPosition;
        Vector3 targetPosition = t.localPosition - new Vector3(0, 6, 0);
        t.localEulerAngles = Vector3.zero;
        Sequence waggleSequence = DOTween.Sequence();
        waggleSequence.SetLoops(-1);
        waggleSequence.SetEase(Ease.Linear);
        waggleSequence.Append(t.DOLocalRotate(new Vector3(0, 0, 1), 0.38f, RotateMode.Fast));
        waggleSequence.Join(t.DOLocalMove(targetPosition, 0.38f));
        waggleSequence.Append(t.DOLocalRotate(new Vector3(0, 0, 0), 0.38f, RotateMode.Fast));
        waggleSequence.Join(t.DOLocalMove(originPosition, 0.38f));
        waggleSequence.Append(t.DOLocalRotate(new Vector3(0, 0, -1), 0.38f, RotateMode.Fast));
        waggleSequence.Join(t.DOLocalMove(targetPosition, 0.38f));
        waggleSequence.Append(t.DOLocalRotate(new Vector3(0, 0, 0), 0.38f, RotateMode.Fast));
        waggleSequence.Join(t.DOLocalMove(originPosition, 0.38f));
        // The card is reset to its exact start at the end of every loop, so small tween errors
        // cannot build up across cycles.
        waggleSequence.AppendCallback(() =>
        {
            t.localPosition = originPosition;
            t.localEulerAngles = Vector3.zero;
        });
    }

    private void RefreshPanel()
    {
        // The title text is a format string that receives the chest's award count.
        titleText.text = string.Format(BaseManager<LanguageManager>.Instance.GetText(140007, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language), chestInfo.GetAwardCount);
        collectText.text = BaseManager<LanguageManager>.Instance.GetText(140008, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    #endregion

    private void CollectButtonClick()
    {
        if (chestInfo.IsFreeOpenChest)
        {
            GiveAward();
        }
        else
        {
            GiveAward();
        }
    }

    private void AdvertisingCallback()
    {
        GiveAward();
    }

    /// <summary>
    /// A non-null transform is a picked card. Its container is moved to the last sibling so it
    /// draws above the other cards.
    /// </summary>
    private void SelectedCallback(Transform cardTrans)
    {
        if (cardTrans != null)
        {
            cardTrans.parent.SetAsLastSibling();

            turnCardCount++;
            // For example, with an award count of 2, the second pick shows the mask and starts
            // turning the rest of the cards.
            if (turnCardCount >= chestInfo.GetAwardCount)
            {
                mask.gameObject.SetActive(true);
                StartCoroutine(TurnRemainCard());
            }
        }
        else
        {
            // Null calls are counted separately. Once that count reaches the award count, every
            // card receives AnimationComplete(false).
            tempTurnCardCount++;
            if (tempTurnCardCount >= chestInfo.GetAwardCount)
            {
                if (AnimationCompleteAction != null)
                {
                    AnimationCompleteAction(false);
                }
            }
        }
    }

    private IEnumerator TurnRemainCard()
    {
        yield return new WaitForSeconds(0.6f);

        // Picked cards are removed from cardList so that only the unpicked ones turn over. The
        // removal is permanent for this panel.
        cardList.RemoveAll(x => x.selected);

        // The unpicked cards turn one after another, 0.15 s apart.
        for (int i = 0; i < cardList.Count; i++)
        {
            cardList[i].TurnCardAnim();
            yield return new WaitForSeconds(0.15f);
        }

        // The collect button's parent starts at scale zero, grows to 0.3 and then to 1 over 0.2 s,
        // and is pinned to exactly one at the end.
        collectButton.transform.parent.localScale = Vector3.zero;
        collectButton.transform.parent.gameObject.SetActive(true);

        DOTween.Sequence().Append(collectButton.transform.parent.DOScale(0.3f, 0.1f)).Append(collectButton.transform.parent.DOScale(1f, 0.1f)).OnComplete(() =>
        {
            collectButton.transform.parent.localScale = Vector3.one;
        });
    }

    private void GiveAward()
    {
        // Each key is an AwardType value and each value is an amount. Coins and energy go to their
        // own managers, the listed item types go to the goods counts, and any other key is
        // skipped.
        foreach(var pair in ChestRandomReward.Instance.FinalRewardList)
        {
            switch(pair.Key)
            {
                case (int)MTreasureChestInfo.AwardType.Coin:
                    {
                        BaseManager<MUserInfoManager>.Instance.AddCoin(pair.Value);
                        break;
                    }
                case (int)MTreasureChestInfo.AwardType.Energy:
                    {
                        BaseManager<MLifeManager>.Instance.AddLife(pair.Value);
                        break;
                    }
                case (int)MTreasureChestInfo.AwardType.CrazyStickID:
                case (int)MTreasureChestInfo.AwardType.RainBowPopperID:
                case (int)MTreasureChestInfo.AwardType.SpringID:
                case (int)MTreasureChestInfo.AwardType.Propeller:
                case (int)MTreasureChestInfo.AwardType.CommonColorID:
                case (int)MTreasureChestInfo.AwardType.ColorBombID:
                case (int)MTreasureChestInfo.AwardType.RabbitID:
                    {
                        BaseManager<MUserInfoManager>.Instance.userInfo.AddGoodsCount(pair.Key, pair.Value);
                        break;
                    }
            }
        }
        // The reward data is cleared only after every entry has been granted, just before the
        // popup closes.
        ChestRandomReward.Instance.Clear();
        CloseTop();
    }

    protected override void OnDestroy()
    {
        // The counter and both lists are reset along with unregistering the collect listener.
        turnCardCount = 0;
        cardContainer.Clear();
        cardList.Clear();
        UnRegisterEvent();
        base.OnDestroy();
    }
}
