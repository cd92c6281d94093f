using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game against a server stand-in of its own (the test's), started at the home screen of a profile past
/// level 1, where MainPanel registers, logs in, syncs and checks the version.
/// </summary>
public class ServerTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a server that its constructor
    /// starts and Dispose stops.
    /// </summary>
    readonly StandIn.GameServer server = new StandIn.GameServer();

    public ServerTests()
    {
        server.Start();
    }

    public void Dispose()
    {
        server.Stop();
    }

    /// <summary>
    /// The callback runs before the Start scene loads. HOST must be set here: setting it before
    /// Play.Start would be overwritten by Play's own assignment. The static HasCheckVersion flag is
    /// cleared so every start checks the version again.
    /// </summary>
    void StartHome(int level, string uid = null)
    {
        Play.Start(() =>
        {
            URLConfig.HOST = server.Url;
            VersionUpdate.HasCheckVersion = false;
            PlayerPrefs.SetInt("Level", level);
            // With no uid the profile has none and the game registers a new player; with one, the
            // device logs in as that player.
            if (uid != null)
            {
                PlayerPrefs.SetString("uid", uid);
            }
        });
    }

    static string Uid
    {
        get { return BaseManager<LoginManager>.Instance.uid; }
    }

    [Fact]
    public void NewPlayerRegistersLogsInAndPushesEachLevelChange()
    {
        StartHome(5);

        Assert.False(string.IsNullOrEmpty(Uid));
        Assert.False(string.IsNullOrEmpty(Header.UK));
        Assert.Equal(5, (int)server.Archive(Uid)["user"]["level"]);

        BaseManager<MUserInfoManager>.Instance.SetLevel(6);
        Engine.Run(1f);
        Assert.Equal(6, (int)server.Archive(Uid)["user"]["level"]);
        // 500 is the coin count a fresh profile shows on the home screen, so the push carries the
        // whole user record and not only the level.
        Assert.Equal(500, (int)server.Archive(Uid)["user"]["coin"]);

        // A post that fails, and whose error callback throws, leaves the queue moving.
        var down = new StandIn.GameServer();
        // Start returns the address, and the server is stopped at once, so the post below goes to
        // an address where nothing answers.
        URLConfig.HOST = down.Start();
        down.Stop();
        HttpRequestTool2.SendMessage(new Body(URLConfig.IPullData), x => { }, x => throw new InvalidOperationException(x));
        Engine.Run(1f);
        // Once HOST points back at the live server, level 7 can only reach the archive if the
        // throwing error callback did not stall later posts.
        URLConfig.HOST = server.Url;
        BaseManager<MUserInfoManager>.Instance.SetLevel(7);
        Engine.Run(1f);
        Assert.Equal(7, (int)server.Archive(Uid)["user"]["level"]);
    }

    [Fact]
    public void ServerAheadOfThePlayerIsPulledInAtLogin()
    {
        StartHome(8);
        string uid = Uid;
        BaseManager<MUserInfoManager>.Instance.SetCoin(900);
        BaseManager<MUserInfoManager>.Instance.AddGoods(101, 4);
        BaseManager<MLifeManager>.Instance.life.LifeCount = 2;
        BaseManager<MUserInfoManager>.Instance.SetLevel(9);
        Engine.Run(1f);

        // The same uid with a lower level on the device: the server's save is ahead, so login must
        // replace the local values with the pushed ones.
        StartHome(5, uid);
        Engine.Run(1f);

        Assert.Equal(9, BaseManager<MUserInfoManager>.Instance.userInfo.Level);
        Assert.Equal(900, BaseManager<MUserInfoManager>.Instance.userInfo.Coin);
        Assert.Equal(2, BaseManager<MLifeManager>.Instance.life.LifeCount);
        Assert.Equal(4, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(101));
        // The push that follows carries the pulled save, not the device's old one.
        JToken archive = server.Archive(uid);
        Assert.Equal(900, (int)archive["user"]["coin"]);
        Assert.Equal(2, (int)archive["user"]["life"]);
        Assert.Contains(archive["props"], p => (int)p["itemId"] == 101 && (int)p["num"] == 4);
    }

    [Fact]
    public void ExpiredTokenMakesTheGameLogInAgainAndPush()
    {
        StartHome(5);
        // A token the server does not know: the next push must be refused, make the game log in
        // again for a new token, and then deliver the level.
        Header.UK = "issued-before-a-restart";

        BaseManager<MUserInfoManager>.Instance.SetLevel(6);
        Engine.Run(1f);

        Assert.NotEqual("issued-before-a-restart", Header.UK);
        Assert.False(MonoSingleton<ServerDataManager>.Instance.tokenExpired);
        Assert.Equal(6, (int)server.Archive(Uid)["user"]["level"]);
    }

    [Fact]
    public void OnlyANewerServerVersionOpensAForcedUpdatePrompt()
    {
        // A version older than the game's own must not open the prompt; 9.9 below is newer.
        server.Version = "0.5";
        StartHome(5);
        Assert.DoesNotContain("VersionUpdatePanel", Engine.Show());

        server.Version = "9.9";
        StartHome(5);

        string screen = Engine.Show();
        Assert.Contains("VersionUpdatePanel(Clone)/BaseBoard/TitleText \"New Version\"", screen);
        // With no close button the prompt cannot be dismissed, which is what makes the update
        // forced.
        Assert.DoesNotContain("CloseButton", screen);
        Engine.Click("UiManager/Pop/VersionUpdatePanel(Clone)/BaseBoard/UpdateButton");
        // The update button opens the server's download path carrying the version that server
        // reported.
        Assert.Equal(server.Url + "loveblast/download?v=9.9", Assert.Single(Engine.OpenedUrls));
    }
}
