/*
 * Defines the packets and sender for user data calls, all posted under the custom/UserData
 * category, which SendWeb turns into the custom/userdata path. The MyUserInfo reply carries base,
 * private and stage data. SaveGameData posts those same three parts plus played stages, liked
 * stages and read mails in one body. FindUser and FindUserStage send an array of target users, the
 * latter with a count. SlWebUserData builds each packet, serializes it with JsonUtility and runs
 * SendWeb.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

#region UserData 패킷 데이터
#region MyUserInfo 패킷  
[Serializable]
public struct reqMyUserInfo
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
public struct respMyUserInfo
{
    public eServerResult result;
    public string errorMsg;
    public stUserBaseData userBaseData;
    public stPrivateUserData userPrivateData;
    public stUserStage[] userStageData;

    /// <summary>
    /// Prints result, then errorMsg, userBaseData and userPrivateData when non-null, then one
    /// userStageData[i] line per entry; that array is read without a null check, so it must be set.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        if (userBaseData != null)
            str += "userBaseData = " + userBaseData.ToString() + "\n";
        if (userPrivateData != null)
            str += "userPrivateData = " + userPrivateData.ToString() + "\n";
        for (int i = 0; i < userStageData.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "userStageData", i, userStageData[i]);
        return str;
    }
}
#endregion //MyUserInfo 패킷  

#region SaveGameData 패킷  
[Serializable]
public struct reqSaveGameData
{
    /// <summary>
    /// Carries three struct parts and four arrays in one body, so every array passed in is
    /// serialized whole on each save.
    /// </summary>
    public string userId;
    //기본정보
    public stUserBaseData userBaseData;
    //개인정보
    public stPrivateUserData userPrivateData;
    //유저 스테이지 정보
    public stUserStage[] userStageData;
    //유저가 플레이 한 스테이지 정보
    public stUserStagePlay[] userStagePlay;
    //유저가 좋아요한 스테이지 정보
    public stUserStageLike[] userStageLike;
    //열람한 메일리스트
    public string[] readMails;

    /// <summary>
    /// Needs all four arrays non-null, since each loop reads Length directly; an empty array is
    /// fine and adds no lines.
    /// </summary>
    public override string ToString()
    {
        string str = string.Empty;
        if (userId != null)
            str += "userId = " + userId.ToString() + "\n";
        if (userBaseData != null)
            str += "userBaseData = " + userBaseData.ToString() + "\n";
        if (userPrivateData != null)
            str += "userPrivateData = " + userPrivateData.ToString() + "\n";
        for (int i = 0; i < userStageData.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "userStageData", i, userStageData[i]);
        for (int i = 0; i < userStagePlay.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "userStagePlay", i, userStagePlay[i]);
        for (int i = 0; i < userStageLike.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "userStageLike", i, userStageLike[i]);
        for (int i = 0; i < readMails.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "readMails", i, readMails[i]);
        return str;
    }
}

[Serializable]
public struct respSaveGameData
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
#endregion //SaveGameData 패킷  

#region FindUser 패킷  
[Serializable]
public struct reqFindUser
{
    /// <summary>
    /// Target user strings; JsonUtility writes the array as a JSON list, and ToString prints one
    /// targetUsers[i] line for each.
    /// </summary>
    public string[] targetUsers;

    public override string ToString()
    {
        string str = string.Empty;
        for (int i = 0; i < targetUsers.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "targetUsers", i, targetUsers[i]);
        return str;
    }
}

[Serializable]
public struct respFindUser
{
    public eServerResult result;
    public string errorMsg;
    public stUserBaseData[] datas;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        // datas must be non-null here; string.Format formats each element with its ToString.
        for (int i = 0; i < datas.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "datas", i, datas[i]);
        return str;
    }
}
#endregion //FindUser 패킷  

#region FindUserStage 패킷  
[Serializable]
public struct reqFindUserStage
{
    public string[] targetUsers;
    /// <summary>
    /// Int sent beside the array, and ToString prints it even when 0, after the targetUsers lines.
    /// </summary>
    public int targetCount;

    public override string ToString()
    {
        string str = string.Empty;
        for (int i = 0; i < targetUsers.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "targetUsers", i, targetUsers[i]);
        str += "targetCount = " + targetCount.ToString() + "\n";
        return str;
    }
}

[Serializable]
public struct respFindUserStage
{
    public eServerResult result;
    public string errorMsg;
    public stUserStage[] userStageData;

    public override string ToString()
    {
        string str = string.Empty;
        str += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            str += "errorMsg = " + errorMsg.ToString() + "\n";
        for (int i = 0; i < userStageData.Length; i++)
            str += string.Format("{0}[{1}]={2}\n", "userStageData", i, userStageData[i]);
        return str;
    }
}
#endregion //FindUserStage 패킷  

#endregion // UserData 패킷 데이터

public class SlWebUserData : SlWebNet
{
    private static SlWebUserData _instance = null;
    public static SlWebUserData Inst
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
    /// Same lookup-then-create path as the other senders: an existing SlWebUserData in the scene
    /// wins, otherwise a new GameObject named after the type is made, and the result survives scene
    /// loads.
    /// </summary>
    static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SlWebUserData)) as SlWebUserData;
            if (_instance == null)
            {
                var obj = new GameObject(typeof(SlWebUserData).ToString());
                _instance = obj.AddComponent<SlWebUserData>();
            }
            DontDestroyOnLoad(_instance);
        }
    }

    #region MyUserInfo 패킷 요청 함수
    public void RequestMyUserInfo(string userId, RecvData recvData)
    {
        reqMyUserInfo packet = new reqMyUserInfo();
        packet.userId = userId;
        // Posted to custom/userdata/MyUserInfo.json under NetConfig.ServerUrl, because SendWeb
        // lowercases the category but keeps the packet name.
        StartCoroutine(Inst.SendWeb("custom/UserData", "MyUserInfo", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //MyUserInfo 패킷 요청 함수

    #region SaveGameData 패킷 요청 함수
    /// <summary>
    /// Arguments are copied straight into the packet with no checks; the arrays are stored by
    /// reference, but JsonUtility.ToJson runs before the coroutine starts, so the body is fixed at
    /// call time.
    /// </summary>
    public void RequestSaveGameData(string userId, stUserBaseData userBaseData, stPrivateUserData userPrivateData, stUserStage[] userStageData, stUserStagePlay[] userStagePlay, stUserStageLike[] userStageLike, string[] readMails, RecvData recvData)
    {
        reqSaveGameData packet = new reqSaveGameData();
        packet.userId = userId;
        packet.userBaseData = userBaseData;
        packet.userPrivateData = userPrivateData;
        packet.userStageData = userStageData;
        packet.userStagePlay = userStagePlay;
        packet.userStageLike = userStageLike;
        packet.readMails = readMails;
        // On a network error SendWeb keeps this same serialized body for resending, so a resent
        // save carries the state as it was when this method ran.
        StartCoroutine(Inst.SendWeb("custom/UserData", "SaveGameData", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //SaveGameData 패킷 요청 함수

    #region FindUser 패킷 요청 함수
    public void RequestFindUser(string[] targetUsers, RecvData recvData)
    {
        reqFindUser packet = new reqFindUser();
        packet.targetUsers = targetUsers;
        // targetUsers is sent as given, and the reply's datas array comes back to the callback as
        // raw text.
        StartCoroutine(Inst.SendWeb("custom/UserData", "FindUser", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //FindUser 패킷 요청 함수

    #region FindUserStage 패킷 요청 함수
    public void RequestFindUserStage(string[] targetUsers, int targetCount, RecvData recvData)
    {
        reqFindUserStage packet = new reqFindUserStage();
        packet.targetUsers = targetUsers;
        packet.targetCount = targetCount;
        // Shares the custom/UserData category with the calls above and differs only in packet name
        // and body.
        StartCoroutine(Inst.SendWeb("custom/UserData", "FindUserStage", JsonUtility.ToJson(packet), recvData));
    }
    #endregion //FindUserStage 패킷 요청 함수

}
