/*
 * Base native bridge with a global accessor: Inst lazily creates a persistent GameObject carrying
 * the Android subclass. The virtual methods give defaults that the subclass overrides: push id
 * from PlayerPrefs or a random number, a fixed store URL and "ko" as the language. It also
 * compares the current push id with a saved one to detect a device change, and keeps a battery
 * level received as a string.
 */
using UnityEngine;

public class SlBaseNative : MonoBehaviour
{
	protected static SlBaseNative m_inst = null;
	public const string PREFAB_PUSH_ID = "PUSH_ID";
	public const string PREFAB_PUSH_ON = "PUSH_ON";

	public static SlBaseNative Inst
	{
		get
		{
			if (m_inst == null) 
			{
				CreateInstance();
			}
			return m_inst;
		}
	}

	public static void CreateInstance() 
	{
		GameObject inst = new GameObject();
		inst.name = "SlBaseNative";
		DontDestroyOnLoad(inst);
		
		// The component added is always the Android subclass, whatever the platform.
		m_inst = inst.AddComponent<SlAndroidNative>();
	}

	protected string m_pushId;
    public virtual string pushID
    {
		get
		{
			return m_pushId;
		}
    }
	
	protected UnityEngine.Events.UnityEvent m_complete = new UnityEngine.Events.UnityEvent();

    public virtual void Init(UnityEngine.Events.UnityAction complete)
    {
		if (complete != null)
		{
			m_complete.AddListener(complete);
		}
		
		// Without a stored EDIT_PUSH_ID the id is a random integer from 0 to 9999999 (upper bound
		// exclusive); it isn't saved, so it can differ between runs.
		m_pushId = PlayerPrefs.GetString("EDIT_PUSH_ID", Random.Range(0, 10000000).ToString());
		Invoke("CheckComplete", 0.2f);
    }
	
	/// <summary>
	/// Also true before SavePhoneInfo has ever run, since empty differs from any id; it reads the
	/// field, so on Android the pushID getter must have filled it first.
	/// </summary>
	public bool isChangePhone
	{
		get
		{
			string pushId = PlayerPrefs.GetString(PREFAB_PUSH_ID, string.Empty);
			if(pushId != m_pushId)
			{
				return true;
			}
			return false;
		}
	}
	
	public void SavePhoneInfo()
	{
		PlayerPrefs.SetString(PREFAB_PUSH_ID, m_pushId);
	}
	
	protected void CheckComplete()
	{
		// Uses the virtual pushID; listeners are cleared after firing, so each callback runs at
		// most once.
		if(!string.IsNullOrEmpty(pushID))
		{
			if(m_complete != null)
			{
				m_complete.Invoke();
				m_complete.RemoveAllListeners();
			}
		}
	}

		public virtual void GetPackageName()
		{
			
		}

    public virtual void GoStore()
    {
        Application.OpenURL("http://203.0.113.10:8082/maze.apk");
    }

    public virtual void RestartApp()
    {
    }

    public virtual string GetLanguage()
    {
        return "ko";
    }
	
	public virtual void SetPushOn(bool on)
	{		
	}

    [UnityEngine.SerializeField]
	protected int m_battery = 100;
	public int battery { 
		get
		{	
			return m_battery;
		}
	}
	
	public void OnChangeBattery(string level)
	{
		int lvl = 100;
		// Non-numeric input leaves the level unchanged.
		if(int.TryParse(level, out lvl))
		{
			if(lvl != m_battery)
			{
				m_battery = lvl;
			}
		}
	}
	
	
	public virtual void SetClipboard(string clip)
	{		
	}
}
