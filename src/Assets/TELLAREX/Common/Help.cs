using System.Globalization;
using System.Text;
using UnityEngine;

public static class Help
{
    public enum eSetAttachType
    {
        NONE,       // plain reparent, the world transform stays
        INIT,       // local position 0, rotation identity, scale 1 under the new parent
        RESTORE,    // the local position/rotation/scale the object had before stay
    }

    public enum ePathType
    {
        LOCAL,      // writable folder (no scheme), ends in "/"
        PATCH,      // patch server base url
    }

    // Only used as the type of ResourceLoader.PatchPath; no member is referenced.
    public enum ePATCHPATH
    {
    }

    public static void SetParent(Transform child, Transform parent, eSetAttachType type = eSetAttachType.RESTORE)
    {
        Vector3 pos = child.localPosition;
        Quaternion rot = child.localRotation;
        Vector3 scale = child.localScale;

        child.parent = parent;

        if (type == eSetAttachType.INIT)
        {
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
        else if (type == eSetAttachType.RESTORE)
        {
            child.localPosition = pos;
            child.localRotation = rot;
            child.localScale = scale;
        }
    }

    public static string NumLabel(long value)
    {
        return value.ToString("#,##0", CultureInfo.InvariantCulture);
    }

    public static byte[] ConvertToByte(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    public static string CutBomUTF8(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public static string GetUrl(ePathType type)
    {
        if (type == ePathType.PATCH)
            return NetConfig.patchUrl;
        return Application.persistentDataPath + "/";
    }

    // Puts a (tab) panel back under parent when given and redraws it with its child panels.
    public static void ResetPanel(UIPanel panel, Transform parent = null)
    {
        if (panel == null)
            return;
        if (parent != null)
            SetParent(panel.transform, parent, eSetAttachType.RESTORE);
        foreach (UIPanel p in panel.GetComponentsInChildren<UIPanel>(true))
            p.Refresh();
    }

    public static void NeverDontSleep()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
