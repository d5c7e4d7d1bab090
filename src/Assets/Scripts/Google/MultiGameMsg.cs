using System;

// Real-time multiplayer message, sent as JSON (JsonUtility) in UTF-8 bytes.
[Serializable]
public class MultiGameMsg
{
    public string _msgName;
    public int _packet;
    public string _strJson;
}
