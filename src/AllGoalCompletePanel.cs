/*
 * Plays the banner that appears once every level goal is met. The panel caches its children and
 * their resting positions once. Show then sets the localized caption and slides the two side
 * pieces in from off screen. When they have settled, it reveals the heart and pops the caption in.
 * Closing skips any exit tween and goes straight to the base close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AllGoalCompletePanel : PopBase {
    private RectTransform thisRectTrans;
    private Text targetCompleteText;
    private RectTransform leftTrans;
    private RectTransform rightTrans;
    private Vector3 leftOriginPos;
    private Vector3 rightOriginPos;
    private Transform heart;

    void Start() {
        Initialize();
    }

    public override void Initialize() {
        if (!isInit) {
            thisRectTrans = GetComponent<RectTransform>();
            leftTrans = transform.Find("Left").GetComponent<RectTransform>();
            rightTrans = transform.Find("Right").GetComponent<RectTransform>();
            // Resting positions are saved here, before any tween moves the pieces, so each
            // ShowAnimation can start offset from them and settle back onto them.
            leftOriginPos = leftTrans.localPosition;
            rightOriginPos = rightTrans.localPosition;
            targetCompleteText = transform.Find("AllCompleteText").GetComponent<Text>();
            heart = transform.Find("Heart");
            // The heart stays hidden until the slide-in sequence reaches its callback.
            heart.gameObject.SetActive(false);

            base.Initialize();
        }
    }

    public override void Show(object arg = null) {
        // Show calls Initialize itself, so it works even when it runs before Start.
        Initialize();
        RefreshPanel();
        ShowAnimation();
        SoundPlay.PlaySFX("goal_end");
        base.Show(arg);
    }

    private void RefreshPanel() {
        targetCompleteText.text = BaseManager<LanguageManager>.Instance.GetText(LanguageCode.Tittle_40000, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
    }

    protected override void ShowAnimation() {
        targetCompleteText.transform.localScale = Vector3.zero;
        // Each piece starts a full width outside its rest spot. For example, a left piece 200 wide
        // resting at x 0 starts at -200, overshoots to 10 over 0.3s, then settles at 0 over
        // another 0.3s.
        leftTrans.localPosition = leftOriginPos + new Vector3(-leftTrans.rect.width, 0, 0);
        rightTrans.localPosition = rightOriginPos + new Vector3(rightTrans.rect.width, 0, 0);

        Sequence showSequence = DOTween.Sequence();
        showSequence.Append(leftTrans.DOLocalMove(leftOriginPos + new Vector3(10, 0, 0), 0.3f));
        showSequence.Join(rightTrans.DOLocalMove(rightOriginPos + new Vector3(-10, 0, 0), 0.3f));
        // The settle back to the rest positions follows the 10-unit overshoot.
        showSequence.Append(leftTrans.DOLocalMove(leftOriginPos, 0.3f));
        showSequence.Join(rightTrans.DOLocalMove(rightOriginPos, 0.3f));
        // This runs after both 0.6s moves. The caption, scaled to zero above, grows to 0.6 and
        // then to 1, taking 0.1s for each step.
        showSequence.AppendCallback(delegate {
            heart.gameObject.SetActive(true);
            Sequence txtSeQ = DOTween.Sequence();
            txtSeQ.Append(targetCompleteText.transform.DOScale(0.6f, 0.1f));
            txtSeQ.Append(targetCompleteText.transform.DOScale(1f, 0.1f));
        });
    }

    protected override void HideAnimation() {
        // No hide tween plays, so the base close runs at once. OnClose reaches here through
        // HideAnimation.
        base.OnClose();
    }

    public override void OnClose() {
        HideAnimation();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}
