/*
 * Shows a coin reward whose amount is passed to Show as an int. Initialize binds the collect
 * button, coin label and coin icon while isInit is false, and Show writes the amount and
 * re-enables the button. Collecting credits the coins at once, disables the button, plays a sound,
 * and runs a coroutine that spawns up to eight coin effects before closing the popup.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameRewardPanel : PopBase
{
    private int _coin;
    private Button ColseButton;
    private Image BoosterIcon;
    private Text Description;
    private Text CoinCount;

    private Button CollectButton;
    private Transform CoinIcon;
    private Text CoinText;

    private void Start()
    {

    }
    public  override void Initialize()
    {
        if(isInit==true)
        {
            return;
        }

        CollectButton = transform.Find("CollectButton/GreenImage").GetComponent<Button>();
        CoinText = transform.Find("BgImage/CoinReward/CoinNumberText").GetComponent<Text>();
        CoinIcon = transform.Find("BgImage/CoinReward/coinIcon");

        if (!isInit)
            base.Initialize();

        CollectButton.onClick.AddListener(OnClooect);
       
    }

    public override void Show(object arg = null)
    {
        // The argument is unboxed to int, so a null or non-int argument throws here.
        _coin = (int)arg;
        Initialize();
        CoinText.text = _coin.ToString();
        CollectButton.interactable = true;
        base.Show(arg);
    }

    private void OnClooect()
    {
        close();
    }

    private void close()
    {

        // Coins are credited immediately. Disabling the button afterwards keeps a second click
        // from crediting them again while the effect plays.
        BaseManager<MUserInfoManager>.Instance.AddCoin(_coin);

        CollectButton.interactable = false;
        SoundPlay.PlaySFX("collectCoin");
        StartCoroutine(PlayDoubleEffect(_coin));
    }

    private IEnumerator PlayDoubleEffect(int coins)
    {
        // Each effect moves from the icon to a point 4 units above it.
        Vector2 point = new Vector2(CoinIcon.position.x, CoinIcon.position.y + 4);

        int c = 0;
        // One effect is spawned per 10 coins, capped at eight. For example, 35 coins gives 3
        // effects and 200 gives 8, because c reaches 9 on the ninth pass and breaks. Under 10
        // coins, no effects play and the popup closes at once.
        for (int i = 0; i < coins / 10; i++)
        {
            c++;
            if (c > 8)
                break;

            var coin = EffectManager.Instance().ShowFightOnceEffect("GoldRotation-FX_Win", 3f);
            coin.transform.position = CoinIcon.position;
            coin.transform.DOMove(point, 0.5f).SetEase(Ease.Flash);
            // Effects are spaced 0.2 s apart, so eight effects delay CloseTop by 1.6 s.
            yield return new WaitForSeconds(0.2f);
        }
        CloseTop();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CollectButton.onClick.RemoveAllListeners();
    }
}
