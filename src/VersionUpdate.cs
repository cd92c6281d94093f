/*
 * Handles startup version work in two parts. preProcessingAssets reads the built-in version asset
 * and, if it exists, the ver.dat file in persistent data, and appends each listed bundle name to
 * AssetsManager.LocalBundleList or UpdateBundleList. CheckVersion is a coroutine that sends the
 * app's version details to the version-check URL. It then either calls the callback stored by Init
 * or, when the server reports any code other than NO_UPDATE, opens the version update panel with
 * an UpdateInfo. Clear drops the callback so that later completions do nothing.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using System.Collections;
using System;
using Assets.Game.Scripts.DataManager;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine.Networking;

public class VersionUpdate
{
    /// <summary> 资源包 ver.dat </summary>
    private JSONNode bundleVersion_Resource;
    /// <summary> 本地ver.dat </summary>
    private JSONNode bundleVersion_Local;
    /// <summary> 服务器 ver.dat </summary>
    private JSONNode bundleVersion_Server;
    /// <summary>
    /// Set by CreateOldBundleInfo to ver.dat under Application.persistentDataPath.
    /// </summary>
    private string path_LocalVer;

    /// <summary>
    /// 检查版本更新标志
    /// </summary>
    public static bool HasCheckVersion = false;

    /// <summary>检查版本更新结束时回调</summary>
    private Action _finishCallback;

    /// <summary>
    /// NO_UPDATE is 1, so DYNAMIC, UPDATE and FORCE_UPDATE are 2, 3 and 4; CheckVersion compares
    /// the server's numeric code against these values.
    /// </summary>
    public enum UpdateCode
    {
        /// <summary>无新版本更新</summary>
        NO_UPDATE = 1,
        /// <summary>强制同步更新</summary>
        DYNAMIC,
        /// <summary>有新版本更新</summary>
        UPDATE,
        /// <summary> 强制版本更新 </summary>
        FORCE_UPDATE
    }

    public struct UpdateInfo
    {
        /// <summary>状态码</summary>
        public int code;
        public string appUrl;
        public UpdateInfo(int code, string appurl)
        {
            this.code = code;
            appUrl = appurl;
        }
    }

    public void Init(Action callback)
    {
        _finishCallback = callback;
    }

    /// <summary>
    /// The null check makes the callback optional and lets Clear turn it into a no-op.
    /// </summary>
    private void FinishCallback()
    {
        if (_finishCallback != null)
        {
            _finishCallback();
        }
    }

    public void Clear()
    {
        _finishCallback = null;
    }

    public void preProcessingAssets()
    {
        CreateOldBundleInfo();
    }

    /// <summary>
    /// load built-in bundle list then local ver.dat bundle list
    /// </summary>
    private void CreateOldBundleInfo()
    {
        // Fresh objects are assigned first, so the fields are not null even when the method
        // returns early.
        bundleVersion_Resource = new JSONObject();
        bundleVersion_Local = new JSONObject();
        bundleVersion_Server = new JSONObject();

        //get old dat info
        string resourceVersion = Resources.Load<TextAsset>("version").text;
        bundleVersion_Resource = JSONNode.Parse(resourceVersion);
        // The asset must hold a data array whose entries each have a name.
        JSONArray arrResources = (JSONArray)bundleVersion_Resource["data"];
        //内置基础资源
        int count = arrResources.Count;
        for (int i = 0; i < count; i++)
        {
            AssetsManager.LocalBundleList.Add(arrResources[i]["name"]);
        }
        
        //判断ver.dat 是否更新
        path_LocalVer = Application.persistentDataPath + "/ver.dat";
        string localVersion = FileTools.ReadLocalString(path_LocalVer);
        // If ver.dat is missing or empty, UpdateBundleList is left unchanged.
        if (localVersion == null || localVersion.Length == 0)
        {
            return;
        }

        bundleVersion_Local = JSONNode.Parse(localVersion);
        JSONArray arrLocalVer = (JSONArray)bundleVersion_Local["data"];
        for (int i = 0; i < arrLocalVer.Count; i++)
        {
            AssetsManager.UpdateBundleList.Add(arrLocalVer[i]["name"]);
        }
    }


    public IEnumerator CheckVersion()
    {
        if (!MonoSingleton<DebugConfig>.Instance.NotCheckVer)
        {
            // Only LAN or carrier data reachability counts as online; with no reachability the
            // request is skipped and the method finishes at once.
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                // The placeholders are filled in order from GameData (Version, PackageName,
                // Plateform, Channel, Language) and inserted as-is. Example: version 1.0 and
                // language en give ...?v=1.0&...&lang=en.
                string checkUrl = URLConfig.GetUrl(URLConfig.IVersionCheck) + "?v={0}&p={1}&pf={2}&ch={3}&lang={4}";
                checkUrl = string.Format(checkUrl, CommonSingleton<GameData>.Instance.Version, CommonSingleton<GameData>.Instance.PackageName, CommonSingleton<GameData>.Instance.Plateform, CommonSingleton<GameData>.Instance.Channel, CommonSingleton<GameData>.Instance.Language);
                //创建连接
                using (UnityWebRequest www = UnityWebRequest.Get(checkUrl))
                {
                    // The timeout is in seconds; a request still pending after 8 seconds fails and
                    // takes the error branch.
                    www.timeout = 8;
                    yield return www.Send();

                    if (www.isNetworkError || www.isHttpError)
                    {
                        Debug.Log("login http error");
                        FinishCallback();
                        yield return null;
                    }
                    else
                    {
                        try
                        {
                            string replyText = www.downloadHandler.text;
                            JSONNode reply = JSONNode.Parse(replyText);
                            // Example: a reply with code 1 calls the finish callback, while code 3
                            // with a downloadUrl opens VersionUpdatePanel with UpdateInfo(3, that
                            // URL) and does not call the callback here.
                            var code = (int)reply["code"];
                            var appUrl = (string)reply["downloadUrl"];
                            if (code == (int)UpdateCode.NO_UPDATE)
                            {
                                FinishCallback();
                            }

                            else
                            {
                                MonoSingleton<UiManager>.Instance.Pop(Pop.VersionUpdatePanel, "publicpanel", new UpdateInfo(code, appUrl));
                            }
                            // Set only after a reply was parsed and acted on; errors and skipped
                            // checks leave it unchanged.
                            HasCheckVersion = true;
                        }
                        catch (Exception e)
                        {
                            // Any exception while parsing or opening the panel is logged, and the
                            // callback still runs.
                            Debug.Log("login logic error:" + e);
                            FinishCallback();
                        }
                    }
                }
            }
            else
            {
                FinishCallback();
            }
        }
        else
        {
            FinishCallback();
        }
    }
}
