/*
 * Defines the request and reply packets for the mail calls and the SlWebMail component that sends
 * them. Each Request method copies its arguments into a req struct, serializes it with JsonUtility
 * and hands the JSON to SendWeb under the Mail category. On success SendWeb passes the raw reply
 * text to the callback, and the resp structs give the matching reply shapes. Every packet's
 * ToString prints one name = value line per field for logging.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

#region Mail 패킷 데이터
#region MailList 패킷  
[Serializable]
public struct reqMailList
{
    public string userId;

    /// <summary>
    /// A null userId is left out, so a default packet prints as an empty string; with userId "u1"
    /// it prints "userId = u1" plus a newline.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respMailList
{
    public eServerResult result;
    public string errorMsg;
    public stMail[] listMail;

    /// <summary>
    /// Always prints result and skips a null errorMsg, then adds one listMail[i]=value line per
    /// entry; unlike the strings, listMail is read without a null check, so it must be set before
    /// this is called.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        for (int i = 0; i < listMail.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "listMail", i, listMail[i]);
        return str;
    }
}
#endregion //MailList 패킷  

#region RemainMailCount 패킷  
[Serializable]
public struct reqRemainMailCount
{
    public string userId;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respRemainMailCount
{
    public eServerResult result;
    public string errorMsg;
    public int remainCount;

    /// <summary>
    /// remainCount is a value field, so it is printed even when it is 0.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        str += "remainCount = " + remainCount.ToString() + "\n";
        return str;
    }
}
#endregion //RemainMailCount 패킷  

#region GetMail 패킷  
[Serializable]
public struct reqGetMail
{
    public string userId;
    public string mailId;

    /// <summary>
    /// Each null string is dropped on its own, so userId "u1" with mailId null gives just "userId =
    /// u1\n".
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        if (mailId != null)
            str += "mailId = " + mailId.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respGetMail
{
    public eServerResult result;
    public string errorMsg;
    public string successId;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        if (successId != null)
            str += "successId = " + successId.ToString() + "\n";
        return str;
    }
}
#endregion //GetMail 패킷  

#region GetMailAll 패킷  
[Serializable]
public struct reqGetMailAll
{
    public string userId;
    /// <summary>
    /// The array is passed straight through from RequestGetMailAll; ToString reads its Length
    /// directly, so it must be non-null there.
    /// </summary>
    public string[] listGetMail;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        for (int i = 0; i < listGetMail.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "listGetMail", i, listGetMail[i]);
        return str;
    }
}

[Serializable]
public struct respGetMailAll
{
    public eServerResult result;
    public string errorMsg;
    public string[] listSuccess;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        for (int i = 0; i < listSuccess.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "listSuccess", i, listSuccess[i]);
        return str;
    }
}
#endregion //GetMailAll 패킷  

#region SendMail 패킷  
[Serializable]
public struct reqSendMail
{
    public string userId;
    public string targetUserId;
    public string message;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        if (targetUserId != null)
            str += "targetUserId = " + targetUserId.ToString() + "\n";
        if (message != null)
            str += "message = " + message.ToString() + "\n";
        return str;
    }
}

/// <summary>
/// Carries only result and errorMsg, so ToString prints at most two lines.
/// </summary>
[Serializable]
public struct respSendMail
{
    public eServerResult result;
    public string errorMsg;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        return str;
    }
}
#endregion //SendMail 패킷  

#endregion // Mail 패킷 데이터

public class SlWebMail : SlWebNet
{
    private static SlWebMail _instance = null;
    public static SlWebMail Inst
    {
        get
        {
            if (_instance == null)
            {
                CreateInstance();
            }
            return _instance;
        }

    }

    /// <summary>
    /// Runs only while _instance is null; FindObjectOfType reuses a component already in the loaded
    /// scenes, and a GameObject named after the type is created to carry one only when none exists.
    /// </summary>
    static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SlWebMail)) as SlWebMail;
            if (_instance == null)
            {
                var obj = new GameObject(typeof(SlWebMail).ToString());
                _instance = obj.AddComponent<SlWebMail>();
            }
            DontDestroyOnLoad(_instance);
        }
    }

    #region MailList 패킷 요청 함수
    public void RequestMailList(string userId, RecvData recvData)
    {
        reqMailList packet = new reqMailList();
        packet.userId = userId;
        // The coroutine is started on this component but runs Inst's SendWeb, so the resend flags
        // it polls belong to the singleton; the request goes to mail/MailList.json under
        // NetConfig.ServerUrl.
        StartCoroutine(Inst.SendWeb("Mail", "MailList", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //MailList 패킷 요청 함수

    #region RemainMailCount 패킷 요청 함수
    public void RequestRemainMailCount(string userId, RecvData recvData)
    {
        reqRemainMailCount packet = new reqRemainMailCount();
        packet.userId = userId;
        StartCoroutine(Inst.SendWeb("Mail", "RemainMailCount", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //RemainMailCount 패킷 요청 함수

    #region GetMail 패킷 요청 함수
    public void RequestGetMail(string userId, string mailId, RecvData recvData)
    {
        reqGetMail packet = new reqGetMail();
        packet.userId = userId;
        packet.mailId = mailId;
        StartCoroutine(Inst.SendWeb("Mail", "GetMail", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //GetMail 패킷 요청 함수

    #region GetMailAll 패킷 요청 함수
    public void RequestGetMailAll(string userId, string[] listGetMail, RecvData recvData)
    {
        reqGetMailAll packet = new reqGetMailAll();
        packet.userId = userId;
        // JsonUtility.ToJson runs on the next line, before the coroutine starts, so the body is
        // fixed here; editing listGetMail afterwards does not change what is sent or resent.
        packet.listGetMail = listGetMail;
        StartCoroutine(Inst.SendWeb("Mail", "GetMailAll", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //GetMailAll 패킷 요청 함수

    #region SendMail 패킷 요청 함수
    public void RequestSendMail(string userId, string targetUserId, string message, RecvData recvData)
    {
        reqSendMail packet = new reqSendMail();
        packet.userId = userId;
        packet.targetUserId = targetUserId;
        packet.message = message;
        // After a network error SendWeb can resend this same JSON, so a resent mail carries the
        // same target and message.
        StartCoroutine(Inst.SendWeb("Mail", "SendMail", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //SendMail 패킷 요청 함수

}
