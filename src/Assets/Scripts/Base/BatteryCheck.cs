/*
 * Warns the player about low battery on Android. A coroutine started in Start polls the level
 * every 30 seconds and acts only when the level changes. It shows at most one warning at or below
 * 10 percent and one more at or below 5, and resets once the level rises above 10.
 */
using UnityEngine;
using System.Collections;

public class BatteryCheck : MonoSingleton<BatteryCheck>
{

    /// <summary>
    /// 0 means no warning has been shown, 1 means one was shown at 10 percent, and 2 means one was
    /// shown at 5 percent.
    /// </summary>
    protected int _msgShowCount = 0;
    protected float _batteryLevel = 100.0f;
    protected float _batteryCheckTime = 30.0f;

    void Start()
    {
        StartCoroutine(Check());
    }

    IEnumerator Check()
    {
        while (true)
        {
            float currLv = GetBatteryLevel();
            if (_batteryLevel != currLv)
            {
                _batteryLevel = currLv;
                RenviliaLog.Log("Battery : " + currLv);
                if (_batteryLevel <= 5.0f)
                {
                    // Setting 2 directly means a drop straight from 12 to 4 shows one box, not
                    // two; a drop from 12 to 8 and then to 4 shows two.
                    if (_msgShowCount < 2)
                    {
                        _msgShowCount = 2;
                        MsgBox.Create(SlXmlMgr.Instance.GetUIText(1001021));
                    }
                }
                else if (_batteryLevel <= 10.0f)
                {
                    if (_msgShowCount == 0)
                    {
                        ++_msgShowCount;
                        MsgBox.Create(SlXmlMgr.Instance.GetUIText(1001021));
                    }
                }
                else
                {
                    _msgShowCount = 0;
                }
            }
            yield return new WaitForSeconds(_batteryCheckTime);
        }
    }

    public static float GetBatteryLevel()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if (unityPlayer != null)
                    {
                        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (activity != null)
                            {
                                using (AndroidJavaObject intentFilter = new AndroidJavaObject("android.content.IntentFilter", "android.intent.action.BATTERY_CHANGED"))
                                {
                                    // Registering with a null receiver returns the current sticky
                                    // battery intent without subscribing to it.
                                    using (AndroidJavaObject batteryStatus = activity.Call<AndroidJavaObject>("registerReceiver", null, intentFilter))
                                    {
                                        int level = batteryStatus.Call<int>("getIntExtra", "level", -1);
                                        int scale = batteryStatus.Call<int>("getIntExtra", "scale", -1);

                                        // A missing extra yields 50, so no warning is shown.
                                        if (level == -1 || scale == -1)
                                        {
                                            return 50.0f;
                                        }
                                        // Converts to a percentage: level 45 with scale 100 gives
                                        // 45.
                                        return ((float)level / (float)scale) * 100.0f;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        // Other platforms and any failed Java call report 100, which never triggers a warning.
        return 100.0f;
    }

    public static BatteryCheck Create()
    {
        return MonoSingleton<BatteryCheck>.Instance;
    }
}
