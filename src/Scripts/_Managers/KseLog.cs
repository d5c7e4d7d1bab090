/*
 * Writes every message to Unity's console; unlike RenviliaLog, nothing can turn it off.
 */
using UnityEngine;

// ResourceLoader's log.
public static class KseLog
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogW(string message)
    {
        Debug.LogWarning(message);
    }
}
