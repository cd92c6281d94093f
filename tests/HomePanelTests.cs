/*
 * Exercises the home screen's popups by tapping UI paths and then reading the screen text,
 * PlayerPrefs and manager state. Each test seeds PlayerPrefs through Play.Start's callback,
 * setting lives or coins to choose which branch a button takes. Lives reads MLifeManager's current
 * count on every access. Text resolves a language id in the current language, so expected strings
 * follow whichever language is active. The tests cover lives, the shop, free coins, sound,
 * language, locked features, the end of the levels, quitting a level and a win at level 50.
 */
using Assets.Game.Scripts.DataManager.Table;
using LoveGame;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>
/// The home screen's panels, opened and used through taps as the host does.
/// </summary>
public class HomePanelTests
{
    /// <summary>
    /// Path prefixes of the scene objects that the taps and screen checks address.
    /// </summary>
    const string Top = "HomeScene/MainPanel/TopGroup/";
    const string Shop = Popups + "GameShopPanel(Clone)/ScrollRect/Viewport/Content/";
    const string Settings = Popups + "GameSettingPanel(Clone)/BaseBoard/Container/";

    static int Lives
    {
        // Read fresh on each access, so it reflects lives recovered or spent after the taps.
        get { return BaseManager<MLifeManager>.Instance.GetLifeCount(); }
    }

    static string Text(int id)
    {
        // Resolved in CurLanguage, so expected texts match the language the run uses.
        return BaseManager<LanguageManager>.Instance.GetText(id, BaseManager<LanguageManager>.Instance.CurLanguage);
    }

    [Fact]
    public void StartingWithNoLivesOpensTheLivesPanelAndCoinsRefillIt()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Level", 2);
            // With zero lives the start button opens the lives panel instead of the level.
            PlayerPrefs.SetInt("LifeCountKey", 0);
            // Enough coins for the refill; the later check subtracts the configured price of goods
            // 2.
            PlayerPrefs.SetInt("Coin", 1000);
        });

        Tap(Home + "EnterGame/StartButton");
        string screen = Engine.Show();
        Assert.Contains("GameLifePanel(Clone)/BaseBoard/TitleText \"" + Text(100003) + "\"", screen);
        Assert.Contains("HeartText \"0\"", screen);
        Assert.Contains("CoinText \"" + ConfGoods.Get(2).price + "\"", screen);

        Tap(Popups + "GameLifePanel(Clone)/FillLifeButton/GreenImage");
        // The refill sets lives to the maximum, not just one more, and charges the price once.
        Assert.Equal(MLife.LifeMaxCount, Lives);
        Assert.Equal(1000 - ConfGoods.Get(2).price, User.Coin);
        Assert.DoesNotContain("GameLifePanel", Engine.Show());
    }

    [Fact]
    public void FullLivesShowAToastInsteadOfThePanel()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));

        // With full lives the buy button shows only a tip message.
        Tap(Top + "Stamina/BuyStaminaButton");

        string screen = Engine.Show();
        Assert.Contains("UiManager/Tips/TipMessage(Clone) \"" + Text(100002) + "\"", screen);
        Assert.DoesNotContain("GameLifePanel", screen);
    }

    [Fact]
    public void RefillWithTooFewCoinsOpensTheShopAndChargesNothing()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Level", 2);
            PlayerPrefs.SetInt("LifeCountKey", 3);
            // One coin short of the refill price, so the refill cannot be paid.
            PlayerPrefs.SetInt("Coin", ConfGoods.Get(2).price - 1);
        });

        Tap(Top + "Stamina/BuyStaminaButton");
        Tap(Popups + "GameLifePanel(Clone)/FillLifeButton/GreenImage");

        Assert.Contains(Popups + "GameShopPanel(Clone)/BaseBoard/TitleText \"" + Text(80000) + "\"", Engine.Show());
        // Lives and coins stay as they were, and the shop opens instead.
        Assert.Equal(3, Lives);
        Assert.Equal(ConfGoods.Get(2).price - 1, User.Coin);
    }

    [Fact]
    public void AnAdGivesOneLifeAndStartsTheCooldown()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Level", 2);
            // Two lives, so one ad brings them to three.
            PlayerPrefs.SetInt("LifeCountKey", 2);
        });

        Tap(Top + "Stamina/BuyStaminaButton");
        Tap(Popups + "GameLifePanel(Clone)/FreeLifeButton/BlueImage");

        Assert.Equal(3, Lives);
        Assert.False(AdManager.Instance.AdRecoverd());
        // The cooldown shows in mm:ss as 04:xx or 05:xx.
        Assert.Matches("CountDownButton/Button/time \"0[45]:[0-9][0-9]\"", Engine.Show());
    }

    [Fact]
    public void AShopPurchaseGrantsOnlyWhenPaid()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        int coins = User.Coin;
        int rockets = BaseManager<MUserInfoManager>.Instance.GetGoodsCount(100);

        Tap(Top + "Money/BuyCoinButton");
        Tap(Shop + "ShopItem(Clone)/BuyButton/GreenImage");
        // Both buy taps before the payment call grant nothing.
        Tap(Shop + "ShopPackageItem(Clone)/ButtonBuy");
        Assert.Equal(coins, User.Coin);
        Assert.Equal(rockets, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(100));

        // Called again before the bundle, once for each purchase that should go through.
        UnityPurchasing.StandInPayNextPurchase();
        Tap(Shop + "ShopItem(Clone)/BuyButton/GreenImage");
        Assert.Equal(coins + ConfGoldShop.Get(1).itemNum, User.Coin);

        UnityPurchasing.StandInPayNextPurchase();
        Tap(Shop + "ShopPackageItem(Clone)/ButtonBuy");
        // The bundle adds its coinCount on top of the shop item's itemNum, and its allGoodsCount
        // to goods 100.
        Assert.Equal(coins + ConfGoldShop.Get(1).itemNum + ConfBundle.Get(7).coinCount, User.Coin);
        Assert.Equal(rockets + ConfBundle.Get(7).allGoodsCount, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(100));
    }

    [Fact]
    public void FreeCoinsComeAfterAnAdFromHomeAndFromTheShop()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        int coins = User.Coin;

        Tap(Home + "FreeCoinButton");
        // Each free-coin reward is 200, so the two collections add 400 in all.
        Assert.Contains("GameRewardPanel(Clone)/BgImage/CoinReward/CoinNumberText \"200\"", Engine.Show());
        Tap(Popups + "GameRewardPanel(Clone)/CollectButton/GreenImage");
        Engine.Run(2f);
        Assert.Equal(coins + 200, User.Coin);
        Assert.DoesNotContain("GameRewardPanel", Engine.Show());

        Tap(Top + "Money/BuyCoinButton");
        Tap(Shop + "ShopFreeItem(Clone)/BuyButton/GreenImage");
        Tap(Popups + "GameRewardPanel(Clone)/CollectButton/GreenImage");
        Engine.Run(2f);
        Assert.Equal(coins + 400, User.Coin);
        Assert.Contains("Money/CoinNumberText \"" + (coins + 400) + "\"", Engine.Show());
    }

    [Fact]
    public void SoundSwitchedOffStaysOffAfterARestart()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));

        Tap(Top + "SettingButton");
        Assert.Contains("UidText \"UID:" + BaseManager<LoginManager>.Instance.uid + "\"", Engine.Show());
        Tap(Settings + "MusicContainer/Voice/VoiceToggle");
        // The voice toggle writes 0 to SoundOn and mutes only the effects; music stays on.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        Assert.True(SoundManager.SFXMuted);
        Assert.False(SoundManager.MusicMuted);

        // A new run's audio back end starts unmuted; the game applies the saved switch itself.
        SoundManager.MuteSFX(false);
        // Switching to the start scene loads the game again, which must apply the saved mute from
        // PlayerPrefs.
        MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Start);
        Engine.Run(2f);

        Assert.True(SoundManager.SFXMuted);
        Assert.False(SoundPlay.SoundOn);
        Tap(Top + "SettingButton");
        Assert.Contains("VoiceToggle [x]", Engine.Show());
        Assert.Contains("MusicToggle [ ]", Engine.Show());
    }

    [Fact]
    public void ChoosingAnotherLanguageRestartsTheGameInIt()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        // Kept so the test can show that the scene was rebuilt: a new HomeScene instance appears
        // after the language change.
        HomeScene home = HomeScene.Instance;

        Tap(Top + "SettingButton");
        Tap(Settings + "LanguageButton/GreenImage");
        Assert.Contains("Container/lan_EN [x]", Engine.Show());
        Tap(Popups + "GameLanguagePanel(Clone)/BaseBoard/ScrollView/Viewport/Container/lan_ZH");
        Engine.Run(1f);

        string screen = Engine.Show();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.NotSame(home, HomeScene.Instance);
        // The chosen language is saved as its enum value under "language".
        Assert.Equal((int)LanguageManager.Language.ZH, PlayerPrefs.GetInt("language"));
        // No Game popup is left open after the restart.
        Assert.DoesNotContain(Popups + "Game", screen);
        Assert.Contains("LevelCharacterText \"" + ConfLanguage.Get(10000).CH + "\"", screen);
        Assert.Contains("TimeText \"" + ConfLanguage.Get(40002).CH + "\"", screen);
    }

    [Fact]
    public void LockedMapAndChestShowTheirUnlockLevel()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 5));

        Tap(Home + "TreasureButton");
        string screen = Engine.Show();
        Assert.Contains("TitleText \"" + Text(140016) + "\"", screen);
        // The lock tip formats the unlock level into the text: 12 for the map, 16 for the chest.
        Assert.Contains("TipText \"" + string.Format(Text(140017), 12) + "\"", screen);
        Assert.Contains("TipImage sprite:lock_map", screen);
        Tap(Popups + "GameUnlockTipPanel(Clone)/ContinueButton/GreenImage");
        Assert.DoesNotContain("GameUnlockTipPanel", Engine.Show());

        Tap(Home + "ChestButton");
        screen = Engine.Show();
        Assert.Contains("TitleText \"" + Text(140000) + "\"", screen);
        Assert.Contains("TipText \"" + string.Format(Text(140017), 16) + "\"", screen);
    }

    [Fact]
    public void PastTheLastLevelTheStartButtonTellsOfMoreLevelsSoon()
    {
        // One past levelMax has no level to start, so the button opens the coming-soon panel.
        Play.Start(() => PlayerPrefs.SetInt("Level", ConfGame.Get(0).levelMax + 1));

        Tap(Home + "EnterGame/StartButton");
        Assert.Contains("GameTasPanel(Clone)/BgImage/SoonText \"" + Text(90001) + "\"", Engine.Show());
        Tap(Popups + "GameTasPanel(Clone)/TasButton/GreenImage");

        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("GameTasPanel", Engine.Show());
    }
    [Fact]
    public void QuittingALevelCostsALifeAndGoesHome()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        Tap(Home + "EnterGame/StartButton");
        Tap(Popups + "GameStartPanel(Clone)/PlayButton/GreenImage");
        Engine.Run(4f);
        int lives = Lives;

        // Quitting a level in progress costs one life.
        Tap("LevelMenuCanvas/LevelTop/content/labbyButton");
        Assert.Contains(Popups + "GameQuitPanel(Clone)/BaseBoard/TitleText \"" + Text(20000) + "\"", Engine.Show());
        Tap(Popups + "GameQuitPanel(Clone)/QuitButton/GreenImage");
        Engine.Run(2f);

        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(lives - 1, Lives);
        Assert.Contains("HeartNumberText \"" + (lives - 1) + "\"", Engine.Show());
    }

    [Fact]
    public void WinningLevelFiftyGivesAShovelAsksForARatingThenGoesHome()
    {
        // The level files stop at 25: the profile moves to level 50 while level 1 plays.
        StartLevelOne();
        // The level is set while level 1 plays, so the win counts as level 50 and raises it to 51.
        BaseManager<MUserInfoManager>.Instance.SetLevel(50);
        PlayTheGoals();
        Engine.Run(5f);

        Assert.Equal(51, User.Level);
        Assert.Equal(1, User.Shovel);
        Assert.Contains(Popups + "GameWinPanel(Clone)/BgImage/AwardContainer/Shovel", Engine.Show());
        Tap(Popups + "GameWinPanel(Clone)/ContinueButton/GreenImage");
        Assert.Contains(Popups + "GameRateUsPanel(Clone)/BgImage/RateText \"" + Text(70001) + "\"", Engine.Show());
        Tap(Popups + "GameRateUsPanel(Clone)/BaseBoard/CloseButton");
        Engine.Run(2f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("GameRateUsPanel", Engine.Show());
        Tap(Home + "TreasureButton");
        // The shovel won at level 50 shows in the treasure panel.
        Assert.Contains("GameExcavateTreasurePanel(Clone)/ExcavateBg/TopContainer/Shovel/ShovelCountText \"1\"", Engine.Show());
    }
}
