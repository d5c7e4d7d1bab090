using UnityEngine;
using UnityEngine.Events;

public class emAndroidActivity : MonoSingleton< emAndroidActivity > {
    protected AndroidJavaObject _currActivity;
    protected UnityEvent _complete = new UnityEvent();

    protected void Init( UnityAction complete ) {
        if( complete != null ) {
            _complete.AddListener( complete );
        }

        AndroidJavaClass clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _currActivity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
        _currActivity.Call("initUnity", name );
    }
	
    public static void Create( UnityAction complete ) {
#if UNITY_ANDROID
        MonoSingleton<emAndroidActivity>.Instance.Init( complete );
#endif
    }
}
