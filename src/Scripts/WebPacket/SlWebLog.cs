using System;
using UnityEngine;
using UnityEngine.UI;

#region Log 패킷 데이터
#region SendLog 패킷  
[Serializable]
public struct reqSendLog
{
    public string userId;
    public string action;
    public string comment;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        if (action != null)
            str += "action = " + action.ToString() + "\n";
        if (comment != null)
            str += "comment = " + comment.ToString() + "\n";
        return str;
    }
}
#endregion //SendLog 패킷  

#region SendListLog 패킷  
[Serializable]
public struct reqSendListLog
{
    public string userId;
    public stLog[] listLog;

    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        for (int i = 0; i < listLog.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "listLog", i, listLog[i]);
        return str;
    }
}
#endregion //SendListLog 패킷  

#endregion // Log 패킷 데이터

public class SlWebLog : SlWebNet
{
    private static SlWebLog _instance = null;
    public static SlWebLog Inst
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

    static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SlWebLog)) as SlWebLog;
            if (_instance == null)
            {
                var obj = new GameObject(typeof(SlWebLog).ToString());
                _instance = obj.AddComponent<SlWebLog>();
            }
            DontDestroyOnLoad(_instance);
        }
    }

    #region SendLog 패킷 요청 함수
    public void RequestSendLog(string userId, string action, string comment, RecvData recvData)
    {
        reqSendLog packet = new reqSendLog();
        packet.userId = userId;
        packet.action = action;
        packet.comment = comment;
        StartCoroutine(Inst.SendWeb("Log", "SendLog", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //SendLog 패킷 요청 함수

    #region SendListLog 패킷 요청 함수
    public void RequestSendListLog(string userId, stLog[] listLog, RecvData recvData)
    {
        reqSendListLog packet = new reqSendListLog();
        packet.userId = userId;
        packet.listLog = listLog;
        StartCoroutine(Inst.SendWeb("Log", "SendListLog", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //SendListLog 패킷 요청 함수

}
