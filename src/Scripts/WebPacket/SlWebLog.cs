/*
 * Sends log records to the server. Each request method copies its arguments into a serializable
 * packet, turns it into JSON and runs SendWeb on the lazily created SlWebLog component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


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

    /// <summary>
    /// Reuses a SlWebLog already in the scene before making a new GameObject, and keeps whichever
    /// it gets across scene loads.
    /// </summary>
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
        // Posts to log/SendLog.json under NetConfig.ServerUrl, because SendWeb lowercases only the
        // category and keeps the packet name.
        StartCoroutine(Inst.SendWeb("Log", "SendLog", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //SendLog 패킷 요청 함수

    #region SendListLog 패킷 요청 함수
    public void RequestSendListLog(string userId, stLog[] listLog, RecvData recvData)
    {
        reqSendListLog packet = new reqSendListLog();
        packet.userId = userId;
        packet.listLog = listLog;
        // JsonUtility.ToJson runs before the coroutine starts, so editing listLog after this call
        // does not change what is sent or resent.
        StartCoroutine(Inst.SendWeb("Log", "SendListLog", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //SendListLog 패킷 요청 함수

}
