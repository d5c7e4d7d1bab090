/*
 * Android side of the native bridge. It gets the current activity from the Unity player class over
 * JNI and forwards push id, language, store, push toggle, clipboard and app-list calls to methods
 * on that activity. Init registers the completion callback and sends this GameObject's name to the
 * activity's initUnity. After 0.2 seconds, CheckComplete fires the callback if a push id is
 * available. Most methods fetch the activity again when it is missing, GetAppList and SetClipboard
 * return early instead, and RestartApp uses it as is.
 */
using UnityEngine;

public class SlAndroidNative : SlBaseNative
{
    private AndroidJavaObject m_currentActivity;

    public override void Init(UnityEngine.Events.UnityAction complete)
    {
		if (complete != null)
		{
			m_complete.AddListener(complete);
		}
        AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_currentActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        m_currentActivity.Call("initUnity", new object[] { name });

		// CheckComplete runs once; if the push id is still empty then, the callback stays
		// registered and is not retried from here.
		Invoke("CheckComplete", 0.2f);
    }

	public override string pushID 
    {
		get
		{
			// The activity is queried only until a non-empty id comes back; after that the cached
			// m_pushId is returned.
			if(string.IsNullOrEmpty(m_pushId))
			{
				if(m_currentActivity == null)
				{
		            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		            m_currentActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				}
			    m_pushId = m_currentActivity.Call<string>("getPushId");	
			}
		    return m_pushId;
		}
    }

    //푸시 메세지가 왔을떄
    public void OnRecvPushData(string pushData)
    {
    }

    public string GetAppList()
    {
		// Returns empty until the activity has been fetched, unlike the getters that fetch it
		// themselves.
		if(m_currentActivity == null)
		{
			return string.Empty;
		}
        return m_currentActivity.Call<string>("getAppList");
    }

    public override string GetLanguage()
    {
		// Fetching here lets the language be read even before Init.
		if(m_currentActivity == null)
		{
            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_currentActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
        return m_currentActivity.Call<string>("getLanguage");
    }

    /// <summary>
    /// Schedules this package's launch intent through AlarmManager and a PendingIntent made with
    /// FLAG_CANCEL_CURRENT, then ends the process with System.exit(0), so the alarm relaunches the
    /// app.
    /// </summary>
    public override void RestartApp()
    {
		AndroidJavaClass jPendingIntentClass = new AndroidJavaClass("android.app.PendingIntent");
		AndroidJavaObject jContext = m_currentActivity.Call<AndroidJavaObject>("getBaseContext");			
		AndroidJavaObject jIntent = jContext.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getLaunchIntentForPackage", jContext.Call<string>("getPackageName"));
		AndroidJavaObject jAppContext = m_currentActivity.Call<AndroidJavaObject>("getApplicationContext");
		AndroidJavaObject jPendingIntent = jPendingIntentClass.CallStatic<AndroidJavaObject>("getActivity", jAppContext, 123456, jIntent, jPendingIntentClass.GetStatic<int>("FLAG_CANCEL_CURRENT"));
		AndroidJavaClass jAlarmClass = new AndroidJavaClass("android.app.AlarmManager");
		AndroidJavaClass jSystemClass = new AndroidJavaClass("java.lang.System");
		AndroidJavaObject jAlarmManager = m_currentActivity.Call<AndroidJavaObject>("getSystemService", "alarm");
		// Wall-clock milliseconds, matching the RTC alarm type: one second from now.
		long timeMills = jSystemClass.CallStatic<long>("currentTimeMillis") + 1000 ;
		jAlarmManager.Call("set", jAlarmClass.GetStatic<int>("RTC"), timeMills, jPendingIntent);
		jSystemClass.CallStatic("exit", 0);
    }

    public override void GoStore()
    {
		// Logs when the activity was missing but still fetches it and continues.
		if(m_currentActivity == null)
		{
			RenviliaLog.Log("GoStore Fail");
            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_currentActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
		RenviliaLog.Log("market://details?id=com.examplegames.minebreaker");
	    m_currentActivity.Call("goStore", "market://details?id=com.examplegames.minebreaker");
    }
	
	public override void SetPushOn(bool on)
	{
		if(m_currentActivity == null)
		{
            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_currentActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		// Only forwards the choice to the activity; nothing is stored here.
		if(on)
		{
			m_currentActivity.Call("SetPushOn");
		}
		else
		{
			m_currentActivity.Call("SetPushOff");
		}
	}

	public override void SetClipboard(string clip)
	{
		// Silently does nothing before the activity has been fetched.
		if(m_currentActivity == null)
		{
			return;
		}
        m_currentActivity.Call("clipboardCopyProc", clip);
	}
}
