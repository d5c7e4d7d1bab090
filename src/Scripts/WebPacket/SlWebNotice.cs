/*
 * Requests the notice list. reqNoticeList has no fields, so the posted body is "{}", and
 * SlWebNotice sends it under the Notice category through SendWeb. respNoticeList gives the reply
 * shape: a status pair plus an array of stNotice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

#region Notice 패킷 데이터
#region NoticeList 패킷  
[Serializable]
public struct reqNoticeList
{
    /// <summary>
    /// Always returns an empty string, since the packet has no fields.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        return str;
    }
}

[Serializable]
public struct respNoticeList
{
    public eServerResult result;
    public string errorMsg;
    public stNotice[] listNotice;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        // listNotice is read without a null check, so it must be set; an empty array adds no
        // lines.
        for (int i = 0; i < listNotice.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "listNotice", i, listNotice[i]);
        return str;
    }
}
#endregion //NoticeList 패킷  

#endregion // Notice 패킷 데이터

public class SlWebNotice : SlWebNet
{
    private static SlWebNotice _instance = null;
    public static SlWebNotice Inst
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
    /// Same lookup-then-create path as the other senders, keeping the component across scene loads.
    /// </summary>
    static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SlWebNotice)) as SlWebNotice;
            if (_instance == null)
            {
                var obj = new GameObject(typeof(SlWebNotice).ToString());
                _instance = obj.AddComponent<SlWebNotice>();
            }
            DontDestroyOnLoad(_instance);
        }
    }

    #region NoticeList 패킷 요청 함수
    public void RequestNoticeList(RecvData recvData)
    {
        reqNoticeList packet = new reqNoticeList();
        // Posts to notice/NoticeList.json, and no user id is sent.
        StartCoroutine(Inst.SendWeb("Notice", "NoticeList", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //NoticeList 패킷 요청 함수

}
