/*
 * Shows a panel describing the selected booster: a title bar drops in with an overshoot while a
 * mask fades in, and it slides back up when a booster is launched or cancelled. LevelStart calls
 * Init once at start and calls show on each BoosterSelected event, and the BoosterLaunch and
 * BoosterCancle events call hide. Show and hide each kill the other's running sequence first, so
 * the most recent call wins.
 */
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoosterTip : MonoBehaviour
{
    private Transform titleContainer;
    private Transform boosterIcon;
    private Transform title;
    private Transform description;
    /// <summary>
    /// Set by Init so a repeat call does nothing; OnDestroy clears it.
    /// </summary>
    bool Initted;
    Sequence ShowSequence;
    Sequence HideSequence;
    /// <summary>
    /// Off-screen y for the title bar, one bar height above where it sat when Init ran.
    /// </summary>
    Vector2 hideTargetPos;
    RectTransform TitleTransform;
    Image maskImage;
    public bool selected = false;
    
    public void Init()
    {
        if (!Initted)
        {
            Initted = true;
            EventManager.Subscribe(EventManagerType.BoosterLaunch, BoosterLaunch);
            EventManager.Subscribe(EventManagerType.BoosterCancle, BoosterCancle);
            titleContainer = transform.Find("infoBg");
            boosterIcon = transform.Find("infoBg/boosterIcon");
            title = transform.Find("infoBg/title");
            description = transform.Find("infoBg/description");
            TitleTransform = titleContainer.GetComponent<RectTransform>();
            hideTargetPos = TitleTransform.anchoredPosition + new Vector2(0, TitleTransform.rect.height);
            maskImage = transform.Find("Image").GetComponent<Image>();
            this.gameObject.SetActive(false);
        }
    }

    private void BoosterLaunch(object arg)
    {
        hide();
    }

    private void BoosterCancle(object arg)
    {
        hide();
    }


    /// <summary>
    /// Text comes from LanguageManager. The title key is the goods id, and the description key is
    /// "60" followed by the id, so id 1003 gives 601003.
    /// </summary>
    public  void show(ConfGoods booster)
    {
        selected = true;
        ShowAnimation();

        // Paired with ResetRank, which runs when the hide sequence completes.
        GameCamera.main.BoosterTipRank();

        boosterIcon.GetComponent<Image>().sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "show_" + booster.icon);
        title.GetComponent<Text>().text = BaseManager<LanguageManager>.Instance.GetText(booster.id, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language); ;
        description.GetComponent<Text>().text = BaseManager<LanguageManager>.Instance.GetText(int.Parse("60" + booster.id), BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language); ;
    }

    void hide()
    {
        selected = false;
        HideAnimation();
    }

    void ShowAnimation()
    {
        StopAnim();
        // Snaps the bar to its hidden spot so every show starts in the same place. With a hidden y
        // of 200 and a height of 200, the bar drops to -10 and then settles at 0.
        TitleTransform.anchoredPosition = hideTargetPos;
        float target = hideTargetPos.y - TitleTransform.rect.height - 10;
        float target2 = hideTargetPos.y - TitleTransform.rect.height;
        this.gameObject.SetActive(true);

        ShowSequence = DOTween.Sequence();
        // The setter always writes x as 0, so only y moves.
        ShowSequence.Append(DOTween.To(() => { return TitleTransform.anchoredPosition.y; }, value => { TitleTransform.anchoredPosition = new Vector2(0, value); }, target, 0.5f));
        // The mask fades to 0.8 while the bar drops; the settle step then runs after both.
        ShowSequence.Join(maskImage.material.DOFade(0.8f, 0.5f));
        ShowSequence.Append(DOTween.To(() => { return TitleTransform.anchoredPosition.y; }, value => { TitleTransform.anchoredPosition = new Vector2(0, value); }, target2, 0.25f));
        ShowSequence.OnComplete(() =>
        {
            ShowSequence = null;
        });
    }
    void HideAnimation()
    {
        StopAnim();
        HideSequence = DOTween.Sequence();
        HideSequence.Append(DOTween.To(() => { return TitleTransform.anchoredPosition.y; }, value => { TitleTransform.anchoredPosition = new Vector2(0, value); }, hideTargetPos.y, 0.25f));
        // Append makes the fade start only after the slide has finished.
        HideSequence.Append(maskImage.material.DOFade(0.0f, 0.2f));
        HideSequence.OnComplete(() =>
        {
            HideSequence = null;
            TitleTransform.anchoredPosition = hideTargetPos;
            // Only a completed hide, not one killed by StopAnim, restores the camera rank and
            // deactivates the panel.
            if (transform != null && gameObject != null)
            {
                GameCamera.main.ResetRank();
                this.gameObject.SetActive(false);
            }
        });
    }
    void StopAnim()
    {
        // Kill without completing does not fire OnComplete, so the field is cleared here instead.
        if (HideSequence != null)
        {
            HideSequence.Pause();
            HideSequence.Kill();
            HideSequence = null;
        }

        if (ShowSequence != null)
        {
            ShowSequence.Pause();
            ShowSequence.Kill();
            ShowSequence = null;
        }
    }

    private void OnDestroy()
    {
        EventManager.Unsubscribe(EventManagerType.BoosterLaunch, BoosterLaunch);
        EventManager.Unsubscribe(EventManagerType.BoosterCancle, BoosterCancle);
        Initted = false;
    }
}
