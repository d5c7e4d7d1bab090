/*
 * Title-scene bootstrap. Its Awake reads settings from the bundled xml_IntroSetup resource, pushes
 * them into NetConfig and ResourceLoader, registers an exit prompt on pause, and seeds GameInfo
 * with inspector values. It replaces LoadInfo's Awake entirely, so there is no once-only guard and
 * the object is not destroyed. OnDestroy removes the pause handler and the InstanceAvatar entry.
 */
using UnityEngine;
using System.Text;

public class Title : LoadInfo
{
    public string _googleID = string.Empty;
    public string _nick = string.Empty;
    public eNation _eNation = eNation.KR;

    public int _targetFrameRate = 30;

    public bool _isEnableFacebookLoginInTool;

    public PatchLoadScene _patchLoadScene;

    protected override void Awake()
    {
        Application.targetFrameRate = _targetFrameRate;
        Input.multiTouchEnabled = false;

        InstanceAvatar.Add(this);

        // Must run before the NetConfig assignments below, because it overwrites _isOnline and
        // _approchFolder from the XML.
        LoadSetupFromXml();
        WindowManager.Create();
        // Removing the handler first keeps it from being subscribed twice.
        MonoSingleton<WindowManager>.Instance.callbackPause -= ExecuteGameExit;
        MonoSingleton<WindowManager>.Instance.callbackPause += ExecuteGameExit;

        Singleton<NetConfig>.Instance.IsOnline = _isOnline;
        Singleton<NetConfig>.Instance.IsOnlineFile = _isOnlineFile;
        Singleton<NetConfig>.Instance.IsEnableFacebookLoginInTool = _isEnableFacebookLoginInTool;
        NetConfig.ApprochFolder = _approchFolder;

        Singleton<NetConfig>.Instance.IsLoadAssetBundle = _isLoadAssetBundle;
        Singleton<NetConfig>.Instance.IsTestVer = !_isOnline;
        Singleton<ResourceLoader>.Instance.IsLoadAssetBundle = _isLoadAssetBundle;

        Help.NeverDontSleep();

        //google
        MonoSingleton<MCGoogle>.Instance.fakeGoogleID = _googleID;

        MonoSingleton<GameInfo>.Instance.IsSave = true;
        MonoSingleton<GameInfo>.Instance.gameData._nick = _nick;
        MonoSingleton<GameInfo>.Instance.gameData._nation = (int)_eNation;
    }

    void OnDestroy()
    {
        if (null != MonoSingleton<WindowManager>.Instance)
            MonoSingleton<WindowManager>.Instance.callbackPause -= ExecuteGameExit;

        InstanceAvatar.Remove<Title>();
    }

    protected void LoadSetupFromXml()
    {
        TextAsset setupData = Singleton<ResourceLoader>.Instance.LoadFromResource<TextAsset>("Xml/xml_IntroSetup");

        XmlBaseDoc xmlBaseDoc = new XmlBaseDoc();
        xmlBaseDoc.LoadXmlFromText(setupData.text);

        string root = "Data";
        string playWork = xmlBaseDoc.GetString("playwork", root).ToLower();

        // variable initialize
        MonoSingleton<GameInfo>.Instance.bundleVersionCode = xmlBaseDoc.GetInt("bundleVersionCode", root);
        _isOnline = xmlBaseDoc.GetString("isonline", root).ToLower() == "true";
        _approchFolder = xmlBaseDoc.GetString("approchfolder", root);

        // Read indirectly: the "apkupdateurl" node holds the name of another node under Data, and
        // that node's text is the URL. The patch and server URLs follow the same two-step lookup.
        string apkUpdateUrlNodeName = xmlBaseDoc.GetString("apkupdateurl", root);
        Singleton<NetConfig>.Instance.ApkUpdateUrl = xmlBaseDoc.GetString(apkUpdateUrlNodeName, root);

        string patchUrlNodeName = xmlBaseDoc.GetString("active patch node name", root);
        NetConfig.patchUrl = xmlBaseDoc.GetString(patchUrlNodeName, root);

        string serverUrlNodeName = xmlBaseDoc.GetString("active server url node name", root);
        NetConfig.ServerUrl = xmlBaseDoc.GetString(serverUrlNodeName, root);

        RenviliaLog.ShowLog = xmlBaseDoc.GetString("log", root).ToLower() == "true";
    }

    protected void ExecuteGameExit()
    {
        MsgBox mb = MsgBox.Create(SlXmlMgr.Instance.GetUIText(1001013));
        // Only OK is bound to quitting.
        mb.OnOK = Quit;
    }

    protected void Quit()
    {
        Application.Quit();
    }
}
