using UnityEngine;

// Where the game talks to: set by Title/LoadInfo from the intro setup (xml_IntroSetup) at start.
public class NetConfig : Singleton<NetConfig>
{
    public static string ServerUrl = string.Empty;     // game server base url, ends in "/"
    public static string patchUrl = string.Empty;      // patch base url, ends in "/"
    public static string ApprochFolder = string.Empty; // patch sub folder, ends in "/"

    public bool IsOnline { get; set; }
    public bool IsOnlineFile { get; set; }
    public bool IsEnableFacebookLoginInTool { get; set; }
    public bool IsLoadAssetBundle { get; set; }
    public bool IsTestVer { get; set; }
    public string ApkUpdateUrl { get; set; }

    public string GetAppPath()
    {
        return Application.dataPath;
    }
}
