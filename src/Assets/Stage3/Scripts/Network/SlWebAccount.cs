/*
 * Defines the JSON request and response shapes for account operations, plus a single long-lived
 * component that sends them. Each Request method fills a req struct, serializes its public fields
 * with JsonUtility, and starts the SendWeb coroutine. SendWeb receives the "Account" category, an
 * action name, the JSON and the caller's RecvData callback. The resp structs give the field layout
 * a caller reads back from a reply, and their ToString methods turn a request or reply into
 * readable "name = value" lines. All request methods route through the shared Inst instance, which
 * is found or created on first use.
 */
using System;
using UnityEngine;

/// <summary>
/// Public field names become the JSON keys, so renaming a field changes what is sent. ToString
/// skips null strings: with userId "u1" and facebookId null it returns "userId = u1\n".
/// </summary>
[Serializable]
public struct reqUnlinkFacebook                 { public string userId; public string facebookId;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        if (facebookId != null) ret += "facebookId = " + facebookId.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// result is an enum value, so it is always printed even when never set; an untouched struct shows
/// "result = Success" because Success is 0.
/// </summary>
[Serializable]
public struct respUnlinkFacebook                { public eServerResult result; public string errorMsg;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// Carries the five strings passed to RequestBuildAccount, nation and gender included; each null
/// one is left out of the ToString text.
/// </summary>
[Serializable]
public struct reqBuildAccount                   { public string store; public string storeId; public string nick; public string nation; public string gender;
    public override string ToString()
    {
        string ret = string.Empty;
        if (store != null) ret += "store = " + store.ToString() + "\n";
        if (storeId != null) ret += "storeId = " + storeId.ToString() + "\n";
        if (nick != null) ret += "nick = " + nick.ToString() + "\n";
        if (nation != null) ret += "nation = " + nation.ToString() + "\n";
        if (gender != null) ret += "gender = " + gender.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// Besides the shared result and errorMsg pair, this reply carries userId, which the other requests
/// in this file take as input.
/// </summary>
[Serializable]
public struct respBuildAccount                  { public eServerResult result; public string errorMsg; public string userId;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// pushId is sent next to userId at login; both are plain strings and a null one is omitted from
/// ToString.
/// </summary>
[Serializable]
public struct reqLoginAccount                   { public string userId; public string pushId;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        if (pushId != null) ret += "pushId = " + pushId.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// userInfo and accountInfo are classes, so unlike the enum result they can be null and are tested
/// before their own multi-line ToString is appended.
/// </summary>
[Serializable]
public struct respLoginAccount                  { public eServerResult result; public string errorMsg; public stUserInfo userInfo; public stAccountInfo accountInfo; public long[] listData;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        if (userInfo != null) ret += "userInfo = " + userInfo.ToString() + "\n";
        if (accountInfo != null) ret += "accountInfo = " + accountInfo.ToString() + "\n";
        // One line per element; for listData {5, 7} it appends "listData[0]=5\nlistData[1]=7\n". A
        // null array adds nothing because the null test sits in the loop condition.
        for (int i = 0; listData != null && i < listData.Length; ++i) ret += string.Format("{0}[{1}]={2}\n", "listData", i, listData[i]);
        return ret;
    }
    
}
/// <summary>
/// withdraw is sent as a string rather than a flag type, and is skipped in ToString when null.
/// </summary>
[Serializable]
public struct reqWithdrawAccount                { public string userId; public string withdraw;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        if (withdraw != null) ret += "withdraw = " + withdraw.ToString() + "\n";
        return ret;
    }
    
}
[Serializable]
public struct respWithdrawAccount               { public eServerResult result; public string errorMsg;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        return ret;
    }
    
}
[Serializable]
public struct reqChangeNick                     { public string userId; public string newNick;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        if (newNick != null) ret += "newNick = " + newNick.ToString() + "\n";
        return ret;
    }
    
}
[Serializable]
public struct respChangeNick                    { public eServerResult result; public string errorMsg;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// option is an int, so it is always serialized and always printed, showing 0 when left unset.
/// </summary>
[Serializable]
public struct reqChangeOption                   { public string userId; public int option;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        ret += "option = " + option.ToString() + "\n";
        return ret;
    }
    
}
[Serializable]
public struct respChangeOption                  { public eServerResult result; public string errorMsg;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        return ret;
    }
    
}
[Serializable]
public struct reqRewardDaily                    { public string userId;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// item is an stItem class reference and is printed only when the reply filled it.
/// </summary>
[Serializable]
public struct respRewardDaily                   { public eServerResult result; public string errorMsg; public stItem item;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        if (item != null) ret += "item = " + item.ToString() + "\n";
        return ret;
    }
    
}

/// <summary>
/// A MonoBehaviour-derived sender (it uses AddComponent and StartCoroutine); SendWeb and the
/// RecvData callback type are not declared here and come through SlWebNet.
/// </summary>
public class SlWebAccount : SlWebNet
{
    private static SlWebAccount _instance = null;
    /// <summary>
    /// Lazily created on first access. Unity's overloaded == treats a destroyed component as null,
    /// so after this object is destroyed the next Inst call finds or builds a new one.
    /// </summary>
    public static SlWebAccount Inst
    {
        get
        {
            if (_instance == null) CreateInstance();
            return _instance;
        }
    }

    private static void CreateInstance()
    {
        if (_instance == null)
        {
            // A component already present in a loaded scene is reused before any new GameObject is
            // made, so a scene-placed instance wins over a generated one.
            _instance = FindObjectOfType(typeof(SlWebAccount)) as SlWebAccount;
            if (_instance == null)
            {
                // The generated GameObject is named after the type.
                GameObject obj = new GameObject(typeof(SlWebAccount).ToString());
                _instance = obj.AddComponent<SlWebAccount>();
            }
            // Applies to the component's GameObject, keeping it and the request coroutines it
            // hosts alive across scene loads.
            DontDestroyOnLoad(_instance);
        }

    }

    public void RequestCheckStoreId(string storeId, RecvData recvData)
    {
        reqCheckStoreId sendData;
        sendData = new reqCheckStoreId();

        sendData.storeId = storeId;

        // The SendWeb iterator is taken from Inst but scheduled with this component's
        // StartCoroutine, so the request runs on whichever component the method was called on.
        StartCoroutine(Inst.SendWeb("Account", "CheckStoreId", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestLinkFacebook(string userId, string facebookId, RecvData recvData)
    {
        reqLinkFacebook sendData;
        sendData = new reqLinkFacebook();

        sendData.userId = userId;
        sendData.facebookId = facebookId;

        StartCoroutine(Inst.SendWeb("Account", "LinkFacebook", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestUnlinkFacebook(string userId, string facebookId, RecvData recvData)
    {
        reqUnlinkFacebook sendData;
        sendData = new reqUnlinkFacebook();

        sendData.userId = userId;
        sendData.facebookId = facebookId;

        StartCoroutine(Inst.SendWeb("Account", "UnlinkFacebook", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestBuildAccount(string store, string storeId, string nick, string nation, string gender, RecvData recvData)
    {
        reqBuildAccount sendData;
        sendData = new reqBuildAccount();

        sendData.store = store;
        sendData.storeId = storeId;
        sendData.nick = nick;
        sendData.nation = nation;
        sendData.gender = gender;

        // The action strings pair one-to-one with the request structs; changing one changes the
        // action sent alongside that JSON.
        StartCoroutine(Inst.SendWeb("Account", "BuildAccount", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestLoginAccount(string userId, string pushId, RecvData recvData)
    {
        reqLoginAccount sendData;
        sendData = new reqLoginAccount();

        sendData.userId = userId;
        sendData.pushId = pushId;

        StartCoroutine(Inst.SendWeb("Account", "LoginAccount", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestWithdrawAccount(string userId, string withdraw, RecvData recvData)
    {
        reqWithdrawAccount sendData;
        sendData = new reqWithdrawAccount();

        sendData.userId = userId;
        sendData.withdraw = withdraw;

        StartCoroutine(Inst.SendWeb("Account", "WithdrawAccount", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestChangeNick(string userId, string newNick, RecvData recvData)
    {
        reqChangeNick sendData;
        sendData = new reqChangeNick();

        sendData.userId = userId;
        sendData.newNick = newNick;

        StartCoroutine(Inst.SendWeb("Account", "ChangeNick", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestChangeOption(string userId, int option, RecvData recvData)
    {
        reqChangeOption sendData;
        sendData = new reqChangeOption();

        sendData.userId = userId;
        // Stored as an int, so the JSON always contains the option key, even for 0.
        sendData.option = option;

        StartCoroutine(Inst.SendWeb("Account", "ChangeOption", JsonUtility.ToJson(sendData), recvData));
    }
    public void RequestRewardDaily(string userId, RecvData recvData)
    {
        reqRewardDaily sendData;
        sendData = new reqRewardDaily();

        sendData.userId = userId;

        // Only userId is sent; any reward comes back in the respRewardDaily shape.
        StartCoroutine(Inst.SendWeb("Account", "RewardDaily", JsonUtility.ToJson(sendData), recvData));
    }
}
