/*
 * Shows one flip card in a chest's pick-a-card reward and draws its prize from lists held by the
 * ChestRandomReward singleton. SetData picks the card backs for the chest type and stores a
 * callback. The button stays disabled until AnimationComplete(true) is called. A click marks the
 * card selected, calls the callback with null and flips the card. Halfway through the flip, the
 * card draws a random entry from SelectCardRewardList, moves it into FinalRewardList and ends up
 * enlarged. A card flipped while not selected instead shows the head of RemainCardShowList and
 * removes it. Every flip therefore uses up one entry of a shared list.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CardItem : MonoBehaviour {
    private Button button;
    private Image selectBg; //翻牌类型背景图
    private Image BoosterIcon;//道具图
    private Text count;//道具数量
    private Sprite flipCardSprite = null;//翻牌后背景图片
    private Sprite noFlipCardSprite = null;//未翻牌背景图片
    private Sprite noSelectFilpCardSprite = null;//未选择自动翻牌背景
    private MTreasureChestInfo.MChestType chestType = MTreasureChestInfo.MChestType.NormalChest;
    /// <summary>
    /// The selected flag is public, so other code can see which card was picked. TurnCardAnim uses
    /// it to choose between the picked-card and the reveal-only branch.
    /// </summary>
    public bool selected = false;//是否被选中
    private bool isInit = false;
    /// <summary>
    /// The callback is invoked twice for a pick: with null as soon as the click is accepted, and
    /// with this card's transform once the flip sequence ends.
    /// </summary>
    private Action<Transform> Callback;

    void Start() {
        Initialize();
    }

    private void Initialize() {
        if (!isInit) {
            button = transform.Find("Button").GetComponent<Button>();
            selectBg = transform.Find("SelectBg").GetComponent<Image>();
            BoosterIcon = transform.Find("BoosterIcon").GetComponent<Image>();
            count = transform.Find("BoosterIcon/Count").GetComponent<Text>();
            // Cards start non-clickable, and only AnimationComplete(true) enables them.
            button.interactable = false;
            BoosterIcon.gameObject.SetActive(false);

            RegisterEvent();
            isInit = true;
        }
    }

    public void SetData(MTreasureChestInfo.MChestType chestT, Action<Transform> callback) {
        chestType = chestT;
        Callback = callback;
        // Initialize runs here too, so SetData can be called before Start without finding null
        // child references.
        Initialize();
        GetCardSpriteByType();
    }

    //根据宝箱类型获取卡片背景图
    private void GetCardSpriteByType() {
        // Each chest type loads three sprites: face down, face up when picked, and face up when
        // not picked. Any type other than Normal or Rare falls to the legend set.
        if (chestType == MTreasureChestInfo.MChestType.NormalChest) {
            noFlipCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "normalcard_1");
            flipCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "normalcard_2");
            noSelectFilpCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "normalcard_3");
        } else if (chestType == MTreasureChestInfo.MChestType.RareChest) {
            noFlipCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "rarecard_1");
            flipCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "rarecard_2");
            noSelectFilpCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "rarecard_3");
        } else {
            noFlipCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "legendcard_1");
            flipCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "legendcard_2");
            noSelectFilpCardSprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "legendcard_3");
        }
        // The card always starts face down after SetData.
        selectBg.sprite = noFlipCardSprite;
        selectBg.SetNativeSize();
    }

    private void RegisterEvent() {
        button.onClick.AddListener(OnClick);
    }

    private void UnRegisterEvent() {
        isInit = false;
        button.onClick.RemoveListener(OnClick);
    }

    private void OnClick() {
        // Once selected, further clicks are ignored. The flag is cleared only in OnDestroy.
        if (selected) {
            return;
        }
        selected = true;
        if (Callback != null) {
            Callback(null);
        }
        TurnCardAnim();
    }

    //翻牌动画
    public void TurnCardAnim() {
        Sequence flipSequence = DOTween.Sequence();
        if (selected) {
            SoundPlay.PlaySFX("turncard");
            // Shrinking X to 0.06 over 0.15s makes the card look edge-on, so the face swap in
            // OnComplete happens while the card is nearly invisible.
            flipSequence.Append(transform.DOScaleX(0.06f, 0.15f).OnComplete(() => {
                selectBg.sprite = flipCardSprite;
                selectBg.SetNativeSize();
                BoosterIcon.gameObject.SetActive(true);

                // Random.Range with ints excludes the upper bound, so 3 entries give an index of 0
                // to 2. The list must hold at least one entry when this runs.
                int index = UnityEngine.Random.Range(0, ChestRandomReward.Instance.SelectCardRewardList.Count);
                KeyValuePair<int, int> kv = ChestRandomReward.Instance.SelectCardRewardList[index];
                ChestRandomReward.Instance.FinalRewardList.Add(kv);
                BoosterIcon.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", ChestRandomReward.Instance.RewardIcon[kv.Key]);
                BoosterIcon.SetNativeSize();
                count.text = "+" + kv.Value;
                // The drawn entry is removed after it is copied to FinalRewardList, so the next
                // picked card cannot draw the same entry.
                ChestRandomReward.Instance.SelectCardRewardList.RemoveAt(index);
            }));
            flipSequence.Append(transform.DOScaleX(1, 0.2f));
            // After unfolding to full width over 0.2s, the card grows uniformly to 1.15 over 0.2s,
            // so the whole flip takes 0.55s.
            flipSequence.Append(transform.DOScale(1.15f, 0.2f));
            flipSequence.OnComplete(() => {
                // The end scale is forced to exactly 1.15, and the callback then receives this
                // transform as the finished pick.
                transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                selectBg.SetNativeSize();
                BoosterIcon.SetNativeSize();
                if (Callback != null) {
                    Callback(transform);
                }
            });
        } else {
            SoundPlay.PlaySFX("turnbottomcard");
            flipSequence.Append(transform.DOScaleX(0.06f, 0.15f).OnComplete(() => {
                selectBg.sprite = noSelectFilpCardSprite;
                selectBg.SetNativeSize();
                BoosterIcon.gameObject.SetActive(true);

                // Unpicked cards take RemainCardShowList in order from its front. That list needs
                // at least one entry for each unpicked card flipped.
                KeyValuePair<int, int> kv = ChestRandomReward.Instance.RemainCardShowList[0];
                BoosterIcon.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", ChestRandomReward.Instance.RewardIcon[kv.Key]);
                BoosterIcon.SetNativeSize();
                count.text = "+" + kv.Value;
                ChestRandomReward.Instance.RemainCardShowList.RemoveAt(0);
            }));
            flipSequence.Append(transform.DOScaleX(1, 0.2f));
            flipSequence.OnComplete(() => {
                // Unpicked cards end at normal scale and do not invoke the callback.
                transform.localScale = Vector3.one;
                selectBg.SetNativeSize();
                BoosterIcon.SetNativeSize();
            });
        }
    }

    public void AnimationComplete(bool enable) {
        button.interactable = enable;
    }

    private void OnDestroy() {
        isInit = false;
        selected = false;
        UnRegisterEvent();
    }
}
