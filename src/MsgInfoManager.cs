/*
 * Holds a list of messages in a lazily created singleton. When update is called each frame, it
 * calls receiveMsg once every 30 seconds of accumulated Time.deltaTime. sendGift turns the
 * messages into a JSON string and places it in a WWWForm field named msgs; the form is not sent
 * within the method.
 */
using UnityEngine;
using System.Collections.Generic;
using LoveGame;

public class MsgInfoManager
{
    

    private bool isReceiveGift = false;
    private static MsgInfoManager _instance = null;
    public List<MsgInfo> msgInfos;

    public MsgInfoManager()
    {
        msgInfos = new List<MsgInfo>();
        isReceiveGift = false;
    }

    public static MsgInfoManager Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new MsgInfoManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Builds a bracketed id list, so ids 3 and 7 give "[3,7]". An empty list gives "[]" because
    /// the trailing comma is only trimmed when something was appended.
    /// </summary>
    private string getMsgIds()
    {
        string ids = "[";
        foreach (MsgInfo m in msgInfos)
        {
            ids += m.id + ",";
        }
        if (ids.Length > 1)
        {
            ids = ids.Substring(0, ids.Length - 1);
        }
        ids += "]";
        return ids;
    }

    private float elapsedTime;

    public void receiveMsg()
    {

    }

    private void MSGReceiveAllResponseSucess(string response)
    {
    }

    private void MSGReceiveAllResponseFail(string response)
    {

    }

    public void sendGift(MsgInfo[] msgs)
    {
        string str = JsonHelper.arrayToArrayJson<MsgInfo>(msgs);

        WWWForm form = new WWWForm();
        form.AddField("msgs", str);
    }

    private void MSGSendGiftSucess(string response)
    {

    }

    private void MSGSendGiftFail(string response)
    {

    }

    public void consumeGift(int[] mids)
    {

    }

    private void MSGConsumeSucess(string response)
    {

    }

    private void MSGConsumeFail(string response)
    {

    }

    public void update()
    {
        
        elapsedTime += Time.deltaTime;
        // The timer is reset to zero rather than lowered by 30, so any time past the threshold is
        // dropped.
        if (elapsedTime >= 30.0f)
        {
            
            elapsedTime = 0.0f;
            receiveMsg();
        }
    }
}
