/*
 * Sends a Facebook connect request and applies the server's reply. On success it stores the
 * returned uid and sk, plus whatever _openid holds, on LoginManager, and replaces the session
 * token pair in Header's static UK and ST. When the reply says so, it also loads the server's game
 * archive. A pending callback receives (true, reward) or (false, 0) and is then cleared, so each
 * request reports at most once.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class AccountManager : CommonSingleton<AccountManager>
{
    private string _openid;
    /// <summary>
    /// Receives the success flag and the reward; it is set to null after firing so a later reply
    /// cannot report a second time.
    /// </summary>
    private Action<bool, int> _loginWithFBSucessCallback;

    [NonSerialized] public bool LocalDebug;
    
    private void RequestServeLogin(FBConnectBody fbConnectBody)
    {
        HttpRequestTool2.SendMessage(fbConnectBody, response =>
            {
                Debug.Log(response);
                bindingOrSwitchSucess(response);
            },
            (error) =>
            {
                Debug.Log(error);
                bindingOrSwitchFailed(error);
            });
    }

    private void bindingOrSwitchSucess(string bindFbResponse)
    {
        JSONNode response = JSON.Parse(bindFbResponse);
        var body = response["body"];
        string uk = body["uk"];
        int st = body["st"];
        int retCode = body["retCode"];
        bool useServer = body["useServer"];
        string sk = body["sk"];
        string uid = body["uid"];
        int code = body["code"];
        int reward = body["reward"];
        JSONNode gameArchive = body["gameArchive"];
        // Only retCode 200 counts as success; any other code reports failure to a pending callback
        // and changes no stored state.
        if (retCode == 200)
        {
            BaseManager<LoginManager>.Instance.uid = uid;
            BaseManager<LoginManager>.Instance.openid = _openid;
            BaseManager<LoginManager>.Instance.sk = sk;
            Header.UK = uk;
            Header.ST = st;

            if (useServer)
            {
                BaseManager<MUserInfoManager>.Instance.UpdateData(gameArchive);
            }
            
            // With no callback waiting, the reward is granted directly as coins instead of being
            // handed to a caller.
            if (_loginWithFBSucessCallback != null)
            {
                _loginWithFBSucessCallback(true, reward);
                _loginWithFBSucessCallback = null;
            }
            else
            {
                BaseManager<MUserInfoManager>.Instance.AddCoin(reward);
            }
        }
        else
        {
            if (_loginWithFBSucessCallback != null)
            {
                _loginWithFBSucessCallback(false, 0);
                _loginWithFBSucessCallback = null;
            }
        }
    }

    private void bindingOrSwitchFailed(string error)
    {
        if (_loginWithFBSucessCallback != null)
        {
            _loginWithFBSucessCallback(false, 0);
            _loginWithFBSucessCallback = null;
        }
    }
}
