/*
 * Request and reply shapes for sending client log entries, either one entry or a batch of stLog
 * records under a single userId. Only the data structs live here. Their ToString methods dump
 * fields as "name = value" lines and skip null strings.
 */
using System;
using UnityEngine;

[Serializable]
public struct reqSendLog                        { public string userId; public string action; public string comment;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        if (action != null) ret += "action = " + action.ToString() + "\n";
        if (comment != null) ret += "comment = " + comment.ToString() + "\n";
        return ret;
    }
    
}
[Serializable]
public struct respSendLog                       { public eServerResult result; public string errorMsg;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// Each batch element is printed as listLog[i]= followed by that stLog's own multi-line text.
/// </summary>
[Serializable]
public struct reqSendListLog                    { public string userId; public stLog[] listLog;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        for (int i = 0; i < listLog.Length; ++i) ret += string.Format("{0}[{1}]={2}\n", "listLog", i, listLog[i]);
        return ret;
    }
    
}
[Serializable]
public struct respSendListLog                   { public eServerResult result; public string errorMsg;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        return ret;
    }
    
}
