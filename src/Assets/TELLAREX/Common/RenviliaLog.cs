using UnityEngine;

// The game's log; silent unless the intro setup's "log" switch is true (Title.LoadSetupFromXml).
public static class RenviliaLog
{
    public static bool ShowLog { get; set; }

    public static void Log(object message)
    {
        if (ShowLog)
            Debug.Log(message);
    }

    public static void LogW(object message)
    {
        if (ShowLog)
            Debug.LogWarning(message);
    }

    public static void LogE(object message)
    {
        if (ShowLog)
            Debug.LogError(message);
    }
}
