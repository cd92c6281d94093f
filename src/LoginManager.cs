/*
 * Registers a device and logs in to the game server. uid, sk and openid read from and write to
 * MCacheInfoManager's cache info, and sk falls back to the device identifier while none is cached.
 * Reg runs when no uid is known and writes the returned uid. Login then posts to the gateway and,
 * on success, sets Header's static ST and UK along with the server level, openid and cloud-control
 * values that ServerDataManager reads afterwards. Neither coroutine reports failure directly;
 * callers check the state each one leaves behind.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class LoginManager : BaseManager<LoginManager>
{
    /// <summary>
    /// Player level held by the server, set only by a successful Login; it is compared with the
    /// local level to choose between pull and push.
    /// </summary>
    public int serverLevel;
    
    public string uid
    {
        get
        {
            return BaseManager<MCacheInfoManager>.Instance.cacheInfo.uid;
        }
        set
        {
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.uid = value;
        }
    }

    public string sk
    {
        get
        {
            if (!string.IsNullOrEmpty(BaseManager<MCacheInfoManager>.Instance.cacheInfo.sk))
            {
                return BaseManager<MCacheInfoManager>.Instance.cacheInfo.sk;
            }
            else
            {
                // Until a server-issued sk is cached, the device identifier serves as the session
                // key in request headers.
                return GameTools.deviceUniqueIdentifier;
            }
        }
        
        set
        {
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.sk = value;
        }
    }

    public string openid
    {
        get
        {
            return BaseManager<MCacheInfoManager>.Instance.cacheInfo.openid;
        }
        
        set
        {
            BaseManager<MCacheInfoManager>.Instance.cacheInfo.openid = value;
        }
    }
    public IEnumerator Reg()
    {
        var data = new RegRequestData(GameTools.deviceUniqueIdentifier, CommonSingleton<GameData>.Instance.Version,
            CommonSingleton<GameData>.Instance.Plateform, CommonSingleton<GameData>.Instance.Channel);
        var dataStr = JsonConvert.SerializeObject(data);
        // The JSON request is Base64-encoded and passed in the info query parameter of a GET
        // request.
        var dataStrBase64 = dataStr.ToBase64String();
        var url = URLConfig.GetUrl(URLConfig.IReg) + "?info=" + dataStrBase64;
        using(UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.timeout = 8;
            yield return www.Send();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("login http error");
                // A failed request leaves uid unchanged, so an empty uid afterwards tells the
                // caller that registration failed.
                yield return null;
            }else{
                try
                {
                    var result = www.downloadHandler.text;
                    var jsonData = JSON.Parse(result);
                    uid = jsonData["uid"];
                }
                catch (Exception err)
                {
                    Debug.Log("login logic error:" + err);
                }
            }
        }
    }

    public IEnumerator Login()
    {
        string url = URLConfig.Gateway();
        Body b = new Body(URLConfig.ILogin);
        // Passing -1 yields a header with st 0 and leaves the static counter ST unchanged.
        Header h = Header.GetHeader(-1);
        RequestData rd = new RequestData(h, b);
        string strBody = JsonConvert.SerializeObject(rd);
        using (UnityWebRequest www = new UnityWebRequest(url, "POST"))
        {
            UploadHandlerRaw uploaderHandler = new UploadHandlerRaw(strBody.ToBytes());
            // The JSON is sent as a raw byte body rather than as form fields.
            uploaderHandler.contentType = "application/octet-stream";
            DownloadHandlerBuffer downHandler = new DownloadHandlerBuffer();
            www.uploadHandler = uploaderHandler;
            www.downloadHandler = downHandler;
            www.timeout = 8;
            yield return www.Send();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("login http error");
                yield break;
            }

            try
            {
                var result = www.downloadHandler.text;
                var jsonData = JSON.Parse(result);
                // Success needs both header errCode 0 and body retCode 200; any other reply is
                // logged and leaves ST and UK as they were.
                if (jsonData["header"]["errCode"] == 0 && jsonData["body"]["retCode"] == 200)
                {
                    var uk = (string)jsonData["header"]["uk"];
                    int st = jsonData["header"]["st"];
                    serverLevel = jsonData["body"]["level"];

                    string openID = jsonData["body"]["openid"];
                    BaseManager<LoginManager>.Instance.openid = openID;
                    BaseManager<MUserInfoManager>.Instance.cloudControler.interstitialAd = jsonData["body"]["interstitialAd"];
                    BaseManager<MUserInfoManager>.Instance.cloudControler.interstitialAdRate = jsonData["body"]["interstitialAdRate"];
                    BaseManager<MUserInfoManager>.Instance.cloudControler.newbieLevel = jsonData["body"]["newbieLevel"];
                    BaseManager<MUserInfoManager>.Instance.cloudControler.energyFree = jsonData["body"]["energyFree"];
                    // A positive ST together with a non-empty UK is what realStart takes as a
                    // successful login.
                    Header.ST = st;
                    Header.UK = uk;
                    
                    Debug.Log("====ST:" + st);
                    Debug.Log("====UK:" + uk);

                    yield break;
                }

                Debug.Log("login server error");
            }
            catch (Exception err)
            {
                Debug.Log("login logic error:" + err);
            }
        }
    }
}

public class RegRequestData
{
    public string sk;
    public string cv;
    public string pf;
    public string ch;

    /// <summary>
    /// These fields serialize under their short names as the registration JSON; Reg passes the
    /// device identifier, version, platform and channel in that order.
    /// </summary>
    public RegRequestData(string sk, string cv, string pf,string ch)
    {
        this.sk = sk;
        this.cv = cv;
        this.pf = pf;
        this.ch = ch;
    }
}
