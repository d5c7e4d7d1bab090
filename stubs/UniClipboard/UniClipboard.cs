// Stand-in for the UniClipboard plug-in (the device clipboard is not available here): the copied text goes to the host.
using UnityEngine;

public static class UniClipboard
{
    public static void SetText(string text)
    {
        EngineLoop.Report("clipboard", text);
    }
}
