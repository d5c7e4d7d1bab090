/*
 * Applies network and asset-bundle settings once per process, guarded by a static flag. It starts
 * the asset bundle load on a new "Coroutine" object and then destroys its own GameObject in every
 * case.
 */
using UnityEngine;

public class LoadInfo : MonoBehaviour {

    public bool _isOnline;
    public string _approchFolder = "debug/";

    protected readonly bool _isLoadAssetBundle = true;
    protected readonly bool _isOnlineFile = true;

    protected static bool _isLoaded = false;
    /// <summary>
    /// Setting this to false lets the next LoadInfo Awake run the setup again.
    /// </summary>
    public static bool IsLoaded { set { _isLoaded = value; } }

    protected virtual void Awake()
	{
        if (false == _isLoaded)
        {
            _isLoaded = true;

            Singleton<NetConfig>.Instance.IsOnline = _isOnline;
            Singleton<NetConfig>.Instance.IsOnlineFile = _isOnlineFile;
            NetConfig.ApprochFolder = _approchFolder;

            Singleton<NetConfig>.Instance.IsLoadAssetBundle = _isLoadAssetBundle;
            Singleton<ResourceLoader>.Instance.IsLoadAssetBundle = _isLoadAssetBundle;
            Singleton<ResourceLoader>.Instance.LoadAssetBundleInfo();

            if (_isLoadAssetBundle)
                new GameObject("Coroutine").AddComponent<CoroutineObject>().StartCoroutine(Singleton<ResourceLoader>.Instance.LoadAssetBundle(null, string.Empty));
        }

		Destroy (gameObject);		
	}
}
