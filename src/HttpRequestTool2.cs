/*
 * Sends JSON-wrapped POST requests to a gateway one at a time, through a small FIFO queue.
 * SendMessage checks reachability and login state, wraps the body and its callbacks in a packet,
 * enqueues it and calls PostRequest. PostRequest starts a coroutine only when no request is in
 * flight, and each coroutine calls PostRequest again when it ends, so queued packets go out in
 * order. The _isRequesting flag is the shared state that gates this chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;


[DisallowMultipleComponent]
public class HttpRequestTool2 : MonoSingleton<HttpRequestTool2>
{
    public bool DebugMode = false;

    //缓存消息队列
    private Queue<HttpPacket2> _cacheMessageList;
    /// <summary>
    /// When ten packets are already waiting, a new one is dropped. The packet in flight is not
    /// counted because it has already been dequeued.
    /// </summary>
    private const int MaxCacheMessageListCount = 10;

    private bool _isRequesting = false; 


  
    public HttpRequestTool2() {
    }

    void Awake()
    {
        // A second instance returns here without calling base.Awake or creating its queue.
        if (Instance != null)
        {
            Debug.LogError("more than one HttpRequestTool2 !");
            return;
        }
        base.Awake();
        _cacheMessageList = new Queue<HttpPacket2>();
    }

    public static void SendMessage(Body data, Action<String> handler, Action<String> errorHandler = null)
    {
        // The first two early returns report to errorHandler when one is given, and queue nothing.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if(errorHandler != null)
            {
                errorHandler("Internet Not Reachable");
            }

            Debug.LogError("Internet Not Reachable");
            MonoSingleton<UiManager>.Instance.ShowMessage(BaseManager<LanguageManager>.Instance.GetText(40007, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language));
            return;
        }

        if (MonoSingleton<ServerDataManager>.Instance.tokenExpired)
        {
            if(errorHandler != null)
            {
                errorHandler("token Expired");
            }

            Debug.LogError("login token Expired");
            return;
        }

        // Unlike the checks above, this return does not call errorHandler.
        if (MonoSingleton<HttpRequestTool2>.Instance == null)
        {
            Debug.LogError("HttpRequestTool2 did not init");
            return;
        }

        var packet = new HttpPacket2(data, handler, errorHandler);
        MonoSingleton<HttpRequestTool2>.Instance.CacheMessage(packet);
        // If a request is already running, PostRequest returns at once and this packet waits for
        // that coroutine's own PostRequest call.
        MonoSingleton<HttpRequestTool2>.Instance.PostRequest();
    }

    //缓存消息到队列
    private void CacheMessage(HttpPacket2 packet)
    {
        // A dropped packet gets no callback of either kind, only the error log.
        if(_cacheMessageList.Count < MaxCacheMessageListCount)
        {
            if (MonoSingleton<HttpRequestTool2>.Instance.DebugMode)
            {
                Debug.Log(string.Format("[HttpTool] CacheMessage : requestName:{0}", packet.body.method));
            }

            _cacheMessageList.Enqueue(packet);
        }
        else
        {
            Debug.LogError("need send list cache is full");
        }
    }

    //取消息发送
    public void PostRequest()
    {
        if(_isRequesting || _cacheMessageList.Count <= 0)
        {
            return;
        }
        HttpPacket2 packet = _cacheMessageList.Dequeue();
        // Unity runs the coroutine up to its first yield before StartCoroutine returns, so
        // _isRequesting is already true when this method exits.
        StartCoroutine(PostCoroutine(packet));

    }
    
    private IEnumerator PostCoroutine(HttpPacket2 packet)
    {
        if (MonoSingleton<HttpRequestTool2>.Instance.DebugMode)
        {
            Debug.Log(string.Format("[HttpTool2] SendMessage : method:{0}", packet.body.method));
        }
        
        string url = URLConfig.Gateway();

        Body b = packet.body;
        Header h = Header.GetHeader(1);
        RequestData rd = new RequestData(h, b);
        // The header and body envelope is serialized as a whole and uploaded as raw bytes.
        string strBody = JsonConvert.SerializeObject(rd);
        // This log runs on every request, whether or not DebugMode is on.
        Debug.Log("http send:  " + strBody);
        using (var www = new UnityWebRequest(url, "POST"))
        {
            UploadHandler uploaderHandler = new UploadHandlerRaw(CommonUtil.ToBytes(strBody));
            uploaderHandler.contentType = "application/octet-stream";
            DownloadHandlerBuffer downHandler = new DownloadHandlerBuffer();
            www.uploadHandler = uploaderHandler;
            www.downloadHandler = downHandler;
            // The timeout is in seconds, and a timed-out request takes the error branch below.
            www.timeout = 8;
            _isRequesting = true;
            yield return www.Send();
            // Cleared before the handlers run, so one that throws can't leave it set and stall the
            // queue; the PostRequest below needs it cleared too.
            _isRequesting = false;
            
            // With no errorHandler, a failed request produces no callback and no log here.
            if (www.isNetworkError || www.isHttpError)
            {
                if(packet.errorHandler != null)
                {
                    packet.errorHandler(www.error);
                }
            }
            else
            {
                // If the handler throws, the exception goes to errorHandler as text and the queue
                // still moves on. With no errorHandler, the exception is logged.
                try
                {
                    string results = www.downloadHandler.text;
                    if (MonoSingleton<HttpRequestTool2>.Instance.DebugMode)
                    {
                        Debug.Log("[HttpTool] results " + results.Length);
                    }
                    packet.handler(results);
                }
                catch (Exception e)
                {
                    if(packet.errorHandler != null)
                    {
                        packet.errorHandler(e.ToString());
                    }
                    else
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        // This runs after success, failure or a caught exception. It is what sends the rest of the
        // queue, since SendMessage only triggers one PostRequest per call.
        PostRequest();
    }
}
