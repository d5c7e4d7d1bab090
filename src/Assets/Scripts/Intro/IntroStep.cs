/*
 * Intro sequence steps. The base step shows its listed objects on enter and hides them on leave.
 * Each subclass does one stage: preparing managers, checking the client version, policy consent,
 * patch download, Google sign-in, loading save data, account creation and loading the next scene.
 * Stages move on through Next() or through StepManager's current step. Popups opened by a step
 * advance that step themselves.
 */
using UnityEngine;

public class IntroStep : Step
{
    public GameObject[] _goActives = new GameObject[0];

    /// <summary>
    /// Base enter runs before the objects are shown, and in OnLeave the objects are hidden before
    /// base leave runs.
    /// </summary>
    public override void OnEnter()
    {
        RenviliaLog.Log(this.name);
        base.OnEnter();
        foreach (GameObject go in _goActives)
            go.SetActive(true);
    }

    public override void OnLeave()
    {
        foreach (GameObject go in _goActives)
            go.SetActive(false);
        base.OnLeave();
    }
}

public class StepGameDataLoad : IntroStep
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Save data is fetched by Google ID, and DatabaseLoad receives the result.
        MonoSingleton<emFirebaseDatabase>.Instance.Load(MonoSingleton<MCGoogle>.Instance.GoogleID(), new Static.functionParam1(DatabaseLoad));
    }

    protected void DatabaseLoad(object o)
    {
        MonoSingleton<GameInfo>.Instance.Init();

        // A non-null result is treated as the stored save string. Null falls back to GameInfo's
        // parameterless Load.
        if (o != null)
        {
            MonoSingleton<GameInfo>.Instance.Load((string)o);
        }
        else
        {
            MonoSingleton<GameInfo>.Instance.Load();
        }

        Next();
    }
}

public class StepIntroAccount : IntroStep
{
    public override void OnEnter()
    {
        base.OnEnter();

        // A non-empty nickname means the account already exists, so the popup is skipped.
        if (IsAccountComplete())
        {
            BaseInstance<StepManager>.Instance.GetCurrStep().Next();
            return;
        }

        string path = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_account", Static._data);
        GameObject prefab = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path);
        // The popup is opened under the UICamera transform, and IntroAccountUI advances the step
        // once the account is saved.
        BasePopup ui = prefab.GetComponent<BasePopup>();
        ui.Parent = FindObjectOfType<UICamera>().transform;
        ui.OnWindow();
    }

    protected bool IsAccountComplete()
    {
        return !string.IsNullOrEmpty(MonoSingleton<GameInfo>.Instance.gameData._nick);
    }
}

public class StepIntroGoNextScene : IntroStep
{
    public override void OnEnter()
    {
        base.OnEnter();
        RenviliaLog.Log(this.name);

        AdsMgr.Inst.HideBannerAds();
        // Here _nextStepName is used as a scene name and is loaded asynchronously after the banner
        // is hidden.
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_nextStepName);
    }
}

public class StepIntroGoogle : IntroStep
{
    public override void OnEnter()
    {
        RenviliaLog.Log(this.name);
        base.OnEnter();
    }

    public void GoogleLogin()
    {
        RenviliaLog.Log(MonoSingleton<MCGoogle>.Instance);
        MonoSingleton<MCGoogle>.Instance.SignIn(new MCGoogle.CallBackSignIn(SignIn));
    }
    
    protected void SignIn(bool success, string msg)
    {
        RenviliaLog.Log("Google Sigin " + success + " " + msg);
        if (success)
        {
            // Success marks both auth entries as succeeded before moving on. Failure marks only
            // the corporation entry as failed and quits on either button.
            MonoSingleton<GameAuth>.Instance.AuthComplete(GameAuth.eAuth.AuthCoporation, GameAuth.eAuthState.Success);
            MonoSingleton<GameAuth>.Instance.AuthComplete(GameAuth.eAuth.Firebase, GameAuth.eAuthState.Success);
            Next();
        }
        else
        {
            MonoSingleton<GameAuth>.Instance.AuthComplete(GameAuth.eAuth.AuthCoporation, GameAuth.eAuthState.Fail);
            MsgBox mb = MsgBox.Create(SlXmlMgr.Instance.GetUIText(1001014) + "\n" + msg, null);
            mb.OnOK = Application.Quit;
            mb.OnCancel = Application.Quit;
        }
    }
}

public class StepIntroPatch : IntroStep
{
    public PatchLoadScene _patchLoadScene;

    public override void OnEnter()
    {
        RenviliaLog.Log(this.name);
        base.OnEnter();

        // PatchLoadScene disables itself in Awake, so enabling it here lets its Start begin the
        // download. OnUpdate then polls for completion on every update.
        _patchLoadScene.enabled = true;
    }

    public override void OnUpdate()
    {
        if (_patchLoadScene != null && _patchLoadScene.IsPatchComplete)
            Next();
    }
}

public class StepIntroPolicy : IntroStep
{
    public override void OnEnter()
    {
        base.OnEnter();

        // The key exists once IntroPolicyUI's OK has been pressed. StepVersionCheck deletes it
        // when a newer build is required, so consent is asked again.
        if (PlayerPrefs.HasKey("policy"))
        {
            Next();
            return;
        }

        string path = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_policy", Static._data);
        GameObject prefab = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path);
        BasePopup ui = prefab.GetComponent<BasePopup>();
        ui.Parent = FindObjectOfType<UICamera>().transform;
        ui.OnWindow();
    }
}

public class StepPrepareInit : IntroStep
{
    public override void OnEnter()
    {
        RenviliaLog.Log(this.name);
        base.OnEnter();

        WindowManager.Create();
        MCGoogle.Create();
        BatteryCheck.Create();
        emFirebaseDatabase.Create();
        Help.NeverDontSleep();

        // Advances through StepManager by name rather than with Next().
        BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
    }
}

public class StepVersionCheck : IntroStep
{
    public int _updateUrlId = 1200001;

    public override void OnEnter()
    {
        RenviliaLog.Log(this.name);
        base.OnEnter();

        // Asks for the current client version for the Google store. The JSON reply arrives in
        // ResCurClientVer.
        SlWebVersion.Inst.RequestCurClientVer(eStore.Google.ToString() , "minebreaker_google", new RecvData(ResCurClientVer));
    }

    protected void ResCurClientVer( string o )
    {
        respCurClientVer clientVer = JsonUtility.FromJson<respCurClientVer>(o);

        if (clientVer.result != eServerResult.Success)
        {
            MsgBox mb = MsgBox.Create(clientVer.result.ToString());
            mb.OnOK = Quit;
            mb.OnCancel = Quit;
            return;
        }

        // If the server reports curVer 12 and bundleVersionCode is 11, the update prompt appears;
        // an equal or lower server version continues.
        if (clientVer.curVer > MonoSingleton<GameInfo>.Instance.bundleVersionCode)
        {
            MsgBox mb = MsgBox.Create(1001016);
            mb.OnOK = DownloadNewVersion;
            mb.OnCancel = Quit;
            PlayerPrefs.DeleteKey("policy");
            return;
        }

        Next();
    }

    protected void DownloadNewVersion()
    {
        Application.OpenURL(Singleton<NetConfig>.Instance.ApkUpdateUrl);
        Quit();
    }

    protected void Quit()
    {
        RenviliaLog.Log("Application.Quit()");
        Application.Quit();
    }
}
