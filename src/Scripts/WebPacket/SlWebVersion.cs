/*
 * Requests the current client version under the Version category. reqCurClientVer carries a store
 * and a gameId, and respCurClientVer describes the reply: a result, a linkUrl, two long values
 * checkDt and openDt, and an int curVer. SlWebVersion is the lazily created sender that serializes
 * the request and runs SendWeb.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

#region Version 패킷 데이터
#region CurClientVer 패킷  
[Serializable]
public struct reqCurClientVer
{
    public string store;
    public string gameId;

    public override string ToString()
    {
        string str = string.Empty;
        if (store != null)
            str += "store = " + store.ToString() + "\n";
        if (gameId != null)
            str += "gameId = " + gameId.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respCurClientVer
{
    public eServerResult result;
    public string linkUrl;
    public long checkDt;
    public long openDt;
    public int curVer;

    /// <summary>
    /// Unlike the other replies there is no errorMsg, and linkUrl is appended without a null check;
    /// concatenating a null string adds nothing, so a null link prints "linkUrl = " then a newline.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        str += "linkUrl = " + linkUrl + "\n";
        str += "checkDt = " + checkDt.ToString() + "\n";
        str += "openDt = " + openDt.ToString() + "\n";
        str += "curVer = " + curVer.ToString() + "\n";
        return str;
    }
}
#endregion //CurClientVer 패킷  

#endregion // Version 패킷 데이터

public class SlWebVersion : SlWebNet
{
    private static SlWebVersion _instance = null;
    public static SlWebVersion Inst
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
    /// Same lookup-then-create path as the other senders, with the component kept across scene
    /// loads.
    /// </summary>
    static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SlWebVersion)) as SlWebVersion;
            if (_instance == null)
            {
                var obj = new GameObject(typeof(SlWebVersion).ToString());
                _instance = obj.AddComponent<SlWebVersion>();
            }
            DontDestroyOnLoad(_instance);
        }
    }

    #region CurClientVer 패킷 요청 함수
    public void RequestCurClientVer(string store, string gameId, RecvData recvData)
    {
        reqCurClientVer packet = new reqCurClientVer();
        packet.store = store;
        packet.gameId = gameId;
        // Posts to version/CurClientVer.json. Before prompting to resend, SendWeb checks the
        // posted body for the text CurClientVer, and on a match it switches the shared online flag
        // off instead of prompting.
        StartCoroutine(Inst.SendWeb("Version", "CurClientVer", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //CurClientVer 패킷 요청 함수

}
