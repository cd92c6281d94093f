/*
 * Defines the request envelope, a RequestData that pairs a Header with a Body subclass naming the
 * server method, and the GameArchive snapshot of player state. It also runs the startup sync.
 * realStart registers when needed, logs in, then compares server and local level to pull the
 * server archive, push the local one or start directly. Startup ends in NetModeStart or
 * LocalModeStart, which hand over to the prepared callback once.
 */
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using DG.Tweening;
using SimpleJSON;

public class Header
{
    /// <summary>
    /// Session counter and token set by a successful login; ST advances by one for each header
    /// built with GetHeader's default argument.
    /// </summary>
    public static int ST = 0;
    public static string UK = string.Empty;

    public string v;
    public string sk;
    public int st;
    public string aid;
    public string lang;
    public string pf;

    public string uk;

    public Header(string v, string sk,string aid, string lang,string pf,string uk)
    {
        this.v = v;
        this.sk = sk;
        this.aid = aid;
        this.lang = lang;
        this.pf = pf;
        // An empty token is sent as null rather than as an empty string.
        if (string.IsNullOrEmpty(uk))
        {
            this.uk = null;
        }
        else
        {
            this.uk = uk;
        }
        st = ST;
    }
    /// <summary>
    /// Example: with ST at 5, GetHeader() builds a header with st 5 and leaves ST at 6, while
    /// GetHeader(-1) gives st 0 and keeps ST at 5.
    /// </summary>
    public static Header GetHeader(int st =1)//-1 no st
    {
        Header h = new Header(CommonSingleton<GameData>.Instance.Version, BaseManager<LoginManager>.Instance.sk, "loveblast", "en_US",
            "android",UK);
        if (st < 0)
        {
            h.st = 0;
        }
        else
        {
            h.st = ST++;
        }
        return h;
    }
}
public class Body
{
    public string method;
    /// <summary>
    /// Json.NET's default serialization skips private fields, so only method goes into the body
    /// from this class.
    /// </summary>
    private string sign;
    private int seq;

    public Body()
    {

    }
    public Body(string method)
    {
        this.method = method;
    }

}
public class SyncDataBody : Body
{
    public GameArchive gameArchive;
    public SyncDataBody(string method,GameArchive gameArchive) : base(method)
    {
        this.method = method;
        this.gameArchive = gameArchive;
    }
}
public class FBConnectBody : Body
{
    public string openId;
    public string accessToken;
    public string name;
    public GameArchive gameArchive;

    /// <summary>
    /// The method name is fixed here, so the base constructor that takes no method is used.
    /// </summary>
    public FBConnectBody(string openId,string accessToken,string name,GameArchive gameArchive)
    {
        method = "fbConnect";
        this.openId = openId;
        this.accessToken = accessToken;
        this.name = name;
        this.gameArchive = gameArchive;
    }
}
public class BatchLogBody:Body
{
    public System.Collections.Generic.List<LogItem> events;
    public BatchLogBody(System.Collections.Generic.List<LogItem> logs)
    {
        method = URLConfig.ILog;
        events = logs;
    }
}
public class LogItem
{
    public string name;
    public string data;
    public LogItem(string name, System.Collections.Generic.Dictionary<string, int> data)
    {
        this.name = name;
        // data holds already-serialized JSON, so it goes out as a string inside the request JSON.
        this.data = JsonConvert.SerializeObject(data);
    }
    public LogItem(string name, System.Collections.Generic.Dictionary<string, string> data)
    {
        this.name = name;
        this.data = JsonConvert.SerializeObject(data);
    }

    public LogItem(string name)
    {
        this.name = name;
        // Without data, the item carries an empty JSON object.
        this.data = "{}";
    }
}
public class RequestData
{
    public Header header;
    public Body body;
    public RequestData(Header header, Body body)
    {
        this.header = header;
        this.body = body;
    }
}

public class NetUser
{
    public long uid;
    public int level;
    public int coin;
    public bool newbie; // 是否新用户，服务器和客户端同时维护，若不一样，则新手流程错乱
    public string name; // 用户名
    public int life;
    public int noAd;//是否显示广告
    public double lifeUpdateTime;

    public NetUser(long uid, int level, int life, double lifeUpdateTime, int coin, bool newbie, string name, int noAd)
    {
        this.uid = uid;
        this.level = level;
        this.life = life;
        this.lifeUpdateTime = lifeUpdateTime;
        this.coin = coin;
        this.newbie = newbie;
        this.name = name;
        this.noAd = noAd;
    }
}
public class NetProp
{
    public int itemId;
    public int num;
    public NetProp(int itemId, int num)
    {
        this.itemId = itemId;
        this.num = num;
    }
}
public class GameArchive
{
    public NetUser user;
    public System.Collections.Generic.List<NetProp> props;
    public GameArchive(NetUser user,System.Collections.Generic.List<NetProp> props)
    {
        this.user = user;
        this.props = props;
    }

    public static GameArchive Get()
    {
        // uid must hold a number, because long.Parse throws on an empty or non-numeric string.
        // newbie is always sent as false and name as empty.
        NetUser u = new NetUser(long.Parse(BaseManager<LoginManager>.Instance.uid), BaseManager<MUserInfoManager>.Instance.userInfo.Level,
            BaseManager<MLifeManager>.Instance.life.LifeCount, BaseManager<MLifeManager>.Instance.life.CountDownTime,
            BaseManager<MUserInfoManager>.Instance.userInfo.Coin, false, string.Empty, BaseManager<MUserInfoManager>.Instance.userInfo.noAd);
        var props = new System.Collections.Generic.List<NetProp>();
        var goodsCounts = BaseManager<MUserInfoManager>.Instance.userInfo.GetGoodsCountDic();

        // Each stored goods entry becomes one prop, matching the itemId and num pairs that
        // UpdateData reads back.
        foreach (var goods in goodsCounts)
        {
            props.Add(new NetProp(goods.Key, goods.Value));
        }
        return new GameArchive(u, props);
    }
}

public class ServerDataManager : MonoSingleton<ServerDataManager>
{
    /// <summary>
    /// Set when the server reports an expired token; the next successful login clears it again.
    /// </summary>
    public bool tokenExpired = false;
    public enum AccountType{
        Device = 0,
        FB = 1,
    }

    public enum StartMode
    {
        Local,
        Net
    }
    public static StartMode startMode = StartMode.Net;

    public static bool Start = false;
    /// <summary>
    /// Run once by whichever of NetModeStart or LocalModeStart comes first, then cleared.
    /// </summary>
    private System.Action PreparedCallBack;

    public void StartLogin(System.Action preparedCallBack,bool LocalMode)
    {
        EventManager.Unsubscribe(EventManagerType.LevelChange);
        EventManager.Unsubscribe(EventManagerType.TokenExpired);
        EventManager.Subscribe(EventManagerType.LevelChange, LevelChange);
        EventManager.Subscribe(EventManagerType.TokenExpired, TokenExpired);
        // The callback is stored and then consumed at once by LocalModeStart, so startMode becomes
        // Local here; realStartCoroutine is what goes online afterwards.
        PreparedCallBack = preparedCallBack;
        LocalModeStart();
    }

    public void realStartCoroutine()
    {
        if (!MonoSingleton<DebugConfig>.Instance.LocalMode)
        {
            StartCoroutine(realStart());
        }
    }

    IEnumerator realStart()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.LogError("Internet Not Reachable");
            MonoSingleton<UiManager>.Instance.ShowMessage(BaseManager<LanguageManager>.Instance.GetText(40007,BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language));
            LocalModeStart();
            yield break;
        }
        else
        {
            string uid = BaseManager<MCacheInfoManager>.Instance.cacheInfo.uid;
            
            // With no cached uid, registration runs first, and its result is copied back to the
            // cache and used for the login.
            if (string.IsNullOrEmpty(uid))
            {
                yield return BaseManager<LoginManager>.Instance.Reg();
                BaseManager<MCacheInfoManager>.Instance.cacheInfo.uid = BaseManager<LoginManager>.Instance.uid;
                uid = BaseManager<LoginManager>.Instance.uid;
            }
            else
            {
                BaseManager<LoginManager>.Instance.uid = uid;
            }
            if (string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.uid))
            {
                Debug.LogError("register error");
                LocalModeStart();
            }
            else
            {
                yield return BaseManager<LoginManager>.Instance.Login();
                // Login signals success only through the static token pair, so both parts are
                // checked here.
                if (Header.ST > 0 && !string.IsNullOrEmpty(Header.UK))
                {
                    tokenExpired = false;
                    // Example: server level 12 with local level 9 pulls the server archive; server
                    // 9 with local 12 pushes the local one; equal levels start directly.
                    if (BaseManager<LoginManager>.Instance.serverLevel > BaseManager<MUserInfoManager>.Instance.userInfo.Level)
                    {
                        pullData();
                    }
                    else if (BaseManager<LoginManager>.Instance.serverLevel < BaseManager<MUserInfoManager>.Instance.userInfo.Level)
                    {
                        pushData();//如果服务端level小于本地，则push
                    }
                    else
                    {
                        NetModeStart();
                    }
                }
                else
                {
                    LocalModeStart();
                }
            }
        }
        yield return null;
    }

    public void pullData()
    {
        if (string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.uid))
        {
            StartCoroutine(realStart());
            return;
        }
        Body b = new Body(URLConfig.IPullData);
        HttpRequestTool2.SendMessage(b, (x) =>
        {
            JSONNode d = JSON.Parse(x);
            if (d["body"]["retCode"] == 200)
            {
                // UpdateData ends with SetLevel, which fires LevelChange and so triggers pushData
                // through the LevelChange handler below.
                BaseManager<MUserInfoManager>.Instance.UpdateData(d["body"]["gameArchive"]);
            }
            // Startup proceeds whether or not retCode was 200, and also when the request fails.
            NetModeStart();
        }, (x) =>
        {
            Debug.LogError("pull data error");
            NetModeStart();
        });
    }

    public void pushData()
    {
        // In local debug mode nothing is pushed, and NetModeStart is not reached from here.
        if (MonoSingleton<DebugConfig>.Instance.LocalMode) return;
        if (string.IsNullOrEmpty(BaseManager<LoginManager>.Instance.uid))
        {
            StartCoroutine(realStart());
            return;
        }
        SyncDataBody b = new SyncDataBody(URLConfig.IPushData, GameArchive.Get());
        HttpRequestTool2.SendMessage(b, (x) =>
        {
            JSONNode d = JSON.Parse(x);
            int errCode = d["header"]["errCode"];
            // Error code 110 fires TokenExpired, whose handler marks the token as expired and
            // reruns realStart to log in again.
            if (errCode ==110)//退出登录更新sk
            {
                EventManager.Fire(EventManagerType.TokenExpired);
            }
            NetModeStart();
        }, (x) =>
        {
            Debug.LogError("push data error");
            NetModeStart();
        });
    }

    void NetModeStart()
    {
        // startMode is set only while the callback is still pending, so a later call cannot switch
        // the mode of a game that has already started.
        if (PreparedCallBack!=null)
        {
            startMode = StartMode.Net;
            PreparedCallBack();
            PreparedCallBack = null;
        }
    }

    void LocalModeStart()
    {
        if (PreparedCallBack != null)
        {
            startMode = StartMode.Local;
            PreparedCallBack();
            PreparedCallBack = null;
        }
    }
    /// <summary>
    /// Every level change pushes the local archive to the server.
    /// </summary>
    private void LevelChange(object arg)
    {
        pushData();
    }

    void TokenExpired(object arg)
    {
        tokenExpired = true;
        StartCoroutine(realStart());
    }
}
