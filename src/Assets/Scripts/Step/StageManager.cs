/*
 * Controls a play session in the scene. Awake creates WindowManager and attaches the object to
 * TopUI when it has no parent. Start calls Init, which registers named steps and initialises
 * GameInfo and the init objects. Every frame, Update drives the current step from this object's
 * own table and calls StageObjectManager.OnUpdate. GameStart and MultiGameStart prepare a round,
 * while Reset and MultiGameEnd tear it down. OnEnter starts asset preloads, and IsReadyPlay
 * reports when they have finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : BaseManager<StageManager>
{
    /// <summary>
    /// Number of OnEnter asset loads still pending. IsReadyPlay is true only at zero.
    /// </summary>
    protected int _preloadingCount = 0;
    public bool IsReadyPlay
    {
        get { return (0 == _preloadingCount); }
    }
    public GameObject _goPlayObjects;

    public Transform _lineCastStart;
    public Transform _lineCastEnd;

    public GameObject[] _goMultis;

    protected string _currStepName = string.Empty;
    
    /// <summary>
    /// Name-to-step table filled from _stepObjects in Init. It is separate from StepManager's own
    /// table.
    /// </summary>
    protected Dictionary<string, Step> _steps = new Dictionary<string, Step>();
    public List<Step> _stepObjects = new List<Step>();
    public BaseMonoObject[] _initObjects = new BaseMonoObject[0];
    public BaseMonoObject[] _resetObjects = new BaseMonoObject[0];
    public BaseMonoObject[] _gameStartInitObjects = new BaseMonoObject[0];

    protected override void Awake()
    {
        base.Awake();

	    WindowManager.Create();

        if (transform.parent == null)
        {
            TopUI topUI = FindObjectOfType<TopUI>();
            if (topUI != null)
            {
                Help.SetParent(transform, topUI.transform, Help.eSetAttachType.INIT);
            }
        }
    }
    void Start()
    {
        Init();
    }
    void Update()
    {
        if (_steps.ContainsKey(_currStepName))
            _steps[_currStepName].OnUpdate();

        // StageObjectManager's per-frame work, including spawning reserved coins and labels, runs
        // only through this call.
        if (BaseInstance<StageObjectManager>.Instance != null)
            BaseInstance<StageObjectManager>.Instance.OnUpdate();
    }

    public override void Init()
    {
        foreach(Step step in _stepObjects)
        {
            // Dictionary.Add throws on a duplicate step name, so a second Init call also throws.
            _steps.Add(step.name, step);
        }
        
        MonoSingleton<GameInfo>.Instance.Init();

        foreach (BaseMonoObject init in _initObjects)
        {
            init.Init();
        }
    }
    public void GameStart()
    {
        BaseInstance<CollectManager>.Instance.Reset();

        foreach (BaseMonoObject init in _gameStartInitObjects)
        {
            init.OnEnter();
        }
        
        // The tutorial popup appears whenever the "tutorial" PlayerPrefs key is absent. This
        // method never sets that key.
        if (!PlayerPrefs.HasKey("tutorial"))
        {
            string popup_path = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_tutorial", Static._data);
            GameObject popup = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(popup_path);
            Help.SetParent(popup.transform, BaseInstance<TopUI>.Instance.transform, Help.eSetAttachType.RESTORE);
            popup.GetComponent<BasePopup>().OnWindow();
        }
    }

    public void MultiGameStart()
    {
        BaseInstance<CollectManager>.Instance.Reset();
        
        foreach (BaseMonoObject init in _gameStartInitObjects)
        {
            init.OnEnter();
        }

        foreach(GameObject goMulti in _goMultis)
        {
            goMulti.SetActive(true);
        }
    }

    public override void Reset()
    {
        BaseInstance<CollectManager>.Instance.Reset();

        MonoSingleton<GameInfo>.Instance.Reset();

        if (BaseInstance<ExplodeManager>.Instance != null)
            BaseInstance<ExplodeManager>.Instance.OnLeave();

        // Sends StepManager back to its start step. OnNextStep ignores this if that step is
        // already current.
        BaseInstance<StepManager>.Instance.OnNextStep(BaseInstance<StepManager>.Instance._startStep.name);

        foreach (BaseMonoObject rt in _resetObjects)
        {
            rt.Reset();
        }

        foreach(GameObject goMulti in _goMultis)
        {
            goMulti.SetActive(false);
        }
    }

    public void MultiGameEnd()
    {
        BaseInstance<EventCountManager>.Instance.ClearLock();
        BaseInstance<CollectManager>.Instance.Reset();

        foreach (BaseMonoObject rt in _resetObjects)
        {
            rt.Reset();
        }

        // Unlike Reset, this leaves GameInfo and the step flow unchanged and hands over to
        // LevelFail.
        BaseInstance<LevelFail>.Instance.OnEnter();
    }

    public override void OnEnter()
    {
        // The counter restarts on each entry. In single play it is raised before the load request,
        // so IsReadyPlay stays false until the callback lowers it back to zero.
        _preloadingCount = 0;

        if (MonoSingleton<GameInfo>.Instance.GamePlayType == eGamePlayType.Single)
        {
            ++_preloadingCount;

            string path_getExplodeMgr = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Explode manager", Static._data);
            Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path_getExplodeMgr,
    	    delegate(object getExplodeMgr) {
                --_preloadingCount;
                GameObject goMgr = getExplodeMgr as GameObject;
                Help.SetParent(goMgr.transform, _goPlayObjects.transform, Help.eSetAttachType.RESTORE);
    	    });
        }
    }

    public void NextLevel()
    {
        // The level is raised first so that objects are created for the new level number.
        MonoSingleton<GameInfo>.Instance.StageLevel++;
        BaseInstance<StageObjectManager>.Instance.CreateObject(MonoSingleton<GameInfo>.Instance.StageLevel);
    }
    public void SetNextStep(string stepName)
    {
        // A repeated name is ignored. The previous step is left only if it is registered. The new
        // name must be registered, or the indexer throws KeyNotFoundException. OnUpdate runs
        // immediately, so the new step's first update happens within this call.
        if (_currStepName == stepName)
            return;

        if (_steps.ContainsKey(_currStepName))
            _steps[_currStepName].OnLeave();

        _currStepName = stepName;
        _steps[_currStepName].OnEnter();
        _steps[_currStepName].OnUpdate();
    }

    /// <summary>
    /// A checked toggle doubles ball speed. An unchecked or null toggle sets the rate back to 1.
    /// </summary>
    public void ExchangeBallSpeed(UIToggle toggle)
    {
        if (toggle != null)
            MonoSingleton<GameInfo>.Instance.BallSpeedRate = (toggle.value ? 2f : 1f);
        else
            MonoSingleton<GameInfo>.Instance.BallSpeedRate = 1f;
    }
}
