/*
 * Downloads the asset data XML from the patch URL and registers it with ResourceLoader. It then
 * either loads asset bundles with progress reports or finishes at once. The component disables
 * itself in Awake, so nothing starts until it is enabled. Update mirrors the progress of the WWW
 * handed over by ProgressInfo into the slider and label. IsPatchComplete plus deactivation tell
 * StepIntroPatch the work is done.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;

public class PatchLoadScene : MonoBehaviour
{
    public string _assetDataXmlName = string.Empty;

    public int _baseTextID = 10001;
    public int _errorMsgID = 1210036;

    protected string _curFileName;

    protected WWW _curWWW;

    public UILabel _uiProcessStatus;
    public UILabel _uiLabelLoadPercentage;

    public UISlider _uiSlider;	

    public bool IsPatchComplete { get; set; }


    protected void Awake()
    {
        InstanceAvatar.Add(this);
        this.enabled = false;
    }

    void Start()
    {
        if (_uiProcessStatus != null)
            _uiProcessStatus.text = string.Empty;

        RenviliaLog.Log( "Patch Load" );
        StartCoroutine(DownloadAssetDataXml());
    }

    void OnDestroy()
    {
        InstanceAvatar.Remove<PatchLoadScene>();
    }

    void Update()
    {
        if (_curWWW == null)
            return;

        if (_uiSlider != null)
            _uiSlider.value = _curWWW.progress;

        // Shown as a whole percent, so a progress of 0.456 becomes "45%".
        string progress = ((int)(_curWWW.progress * 100)).ToString();
        if (_uiLabelLoadPercentage != null && (_uiLabelLoadPercentage.text != progress))                
            _uiLabelLoadPercentage.text = progress + "%";

        // Clearing at exactly 1.0 stops Update from touching the UI until ProgressInfo supplies a
        // new request.
        if (_curWWW.progress == 1.0f)
            _curWWW = null;
    }

    IEnumerator DownloadAssetDataXml()
    {
        string url = Help.GetUrl(Help.ePathType.PATCH);
        // URL is the patch base, then ApprochFolder (for example "debug/"), then the XML name.
        string path = url + NetConfig.ApprochFolder + _assetDataXmlName;
        RenviliaLog.Log("down : " + path);
        WWW www = new WWW(path);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            RenviliaLog.Log("down complete : " + path);
            string xmlStr = Help.CutBomUTF8(www.bytes);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlStr);
            Singleton<ResourceLoader>.Instance.AssetBundleInfo(xmlDoc);

            if (Singleton<NetConfig>.Instance.IsLoadAssetBundle)
            {
                // The cache is cleared only once per install, marked by the "Clean" pref.
                if (!PlayerPrefs.HasKey("Clean"))
                {
                    RenviliaLog.Log("CleanCache");
                    Caching.CleanCache();
                    UnityEngine.PlayerPrefs.SetInt("Clean", 1);
                }

                // ResourceLoader reports back through ProgressInfo.
                StartCoroutine(Singleton<ResourceLoader>.Instance.LoadAssetBundle(new Static.callBack(ProgressInfo), string.Empty));
            }
            else
            {
                EndLoadAssetBundleInfo(true);
            }
        }
        else
        {
            RenviliaLog.Log("down fail : " + path);
            ShowLoadingError();
        }
        www.Dispose();
    }

    /// <summary>
    /// Messages are object arrays whose first element is a tag. "ProgressInfo" carries status text
    /// and the current WWW, which may be null. "EndProgress" carries a result, where boolean false
    /// means failure. "EndLoadAssetBundleInfo" ends the patch.
    /// </summary>
    public void ProgressInfo(object[] objs)
    {
        RenviliaLog.Log( "ProgressInfo : " + objs.Length );

        switch (objs[0].ToString())
        {
            case "ProgressInfo":
                RenviliaLog.Log("ProgressInfo : " + objs[1].ToString() + " " + ((objs[2] != null) ? "true" : " false"));
                if (_uiProcessStatus != null)
                    _uiProcessStatus.text = objs[1].ToString(); 
                _curWWW = (WWW)objs[2];
                break;

            case "EndProgress":
                EndProgress(objs[1]);
                break;

            case "EndLoadAssetBundleInfo":
                EndLoadAssetBundleInfo(null);
                break;
        }
    }

    public void LoadStatus(int curr, int max)
    {
        if (_uiSlider != null)
            _uiSlider.value = (float)curr / (float)max;
    }

    public void EndProgress(object o)
    {
        _curFileName = string.Empty;
        _curWWW = null;

        // Only a boxed false shows the error; null or true just clears the state.
        if (false.Equals(o))
        {
            ShowLoadingError();
        }
    }

    protected void ShowLoadingError()
    {
        // A zero message ID falls back to the built-in literal text.
        string uiErrorText = _errorMsgID != 0 ? SlXmlMgr.Instance.GetUIText(_errorMsgID) : "로딩중 문제가 발생하여 게임을 종료합니다";
        UICamera uiCam = FindObjectOfType<UICamera>();
        MsgBox mb = MsgBox.Create(uiErrorText, uiCam.transform);
        mb.OnOK = Quit;
    }

    public void EndLoadAssetBundleInfo(object o)
    {
        IsPatchComplete = true;

        // Deactivating the object also stops Update and this component's coroutines.
        this.gameObject.SetActive( false );
    }

    protected void Quit()
    {
        RenviliaLog.Log("Application.Quit()");
        Application.Quit();
    }
}
