/*
 * Keeps a catalogue of asset bundles and their assets read from an XML manifest, fetches or opens
 * each bundle, and serves assets from them through a per-path cache. AssetBundleInfo(XmlDocument)
 * fills _assetBundleLIST and _assetLIST; LoadAssetBundle then has to run as a coroutine so that
 * each AssetBundleInfo gets its _assetBundle before any asset is requested from it. The
 * synchronous GetAsset<T>(path, bool) loads straight from a bundle. The callback overloads record
 * the path in _reqAssetLoadLIST or _reqAssetLoadCallBackLIST and start CoroutineLoad on a shared
 * CoroutineObject, which fills _loadedAssets and fires the queued delegates. Callers receive
 * Instantiate copies, while _loadedAssets keeps the originals.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine;

[Serializable]
public class ResourceLoader : Singleton<ResourceLoader>
{
	// MemberVariable

	//load bundle flag
	protected bool _isPreloadingAllAssets = false;

	/// <summary>
	/// Created on first use by StartCoroutineLoad on a new GameObject named "Coroutine", and shared
	/// by all later asynchronous loads.
	/// </summary>
	protected CoroutineObject _coroutine = null;

	/// <summary>
	/// Controls whether missing-asset problems in AssetBundleInfo and GetSound pop up a MsgBox.
	/// </summary>
	protected bool _showMsgBox = true;
	
	/// <summary>
	/// Pending no-argument callbacks, keyed by lower-cased path. A key here marks the path as
	/// requested even when its value is null, and CoroutineLoad removes it once the load completes.
	/// </summary>
	protected Dictionary<string, Static.function> _reqAssetLoadLIST 
		= new Dictionary<string, Static.function>();

	/// <summary>
	/// Pending callbacks that receive a fresh instance of the loaded asset. As with
	/// _reqAssetLoadLIST, a key with a null value still marks the path as requested.
	/// </summary>
	protected Dictionary<string, Static.functionParam1> _reqAssetLoadCallBackLIST
		= new Dictionary<string, Static.functionParam1>();

	/// <summary>
	/// Cache for LoadFromResource, keyed by the path exactly as passed (no lower-casing).
	/// </summary>
	protected Dictionary<string, UnityEngine.Object> _resourceObjects 
		= new Dictionary<string, UnityEngine.Object>();

	protected Dictionary<string, AssetBundleInfo> _assetBundleLIST 
		= new Dictionary<string, AssetBundleInfo>();

	/// <summary>
	/// Keyed by the lower-cased asset path without its extension, for example "character/hero".
	/// </summary>
	protected Dictionary<string, AssetInfo> _assetLIST 
		= new Dictionary<string, AssetInfo>();

	/// <summary>
	/// Original assets loaded from bundles, keyed by lower-cased path. Callers get Instantiate
	/// copies of these.
	/// </summary>
	protected Dictionary<string, UnityEngine.Object> _loadedAssets 
		= new Dictionary<string, UnityEngine.Object>();
	
	/// <summary>
	/// Relative to Application.dataPath; read by LoadAssetBundleInfo.
	/// </summary>
	protected string _assetBundleInfoPath = "../Patch/AssetBundleInfo.xml";
    /// <summary>
    /// Checked by GetText and GetSound before loading from a bundle. This is separate from
    /// NetConfig.IsLoadAssetBundle, which the asynchronous GetAsset overloads check.
    /// </summary>
    public bool IsLoadAssetBundle { get; set; }
    public string ServerUrl { get; set; }
    public string PatchUrl { get; set; }
    public Help.ePATCHPATH PatchPath { get; set; }
    /// <summary>
    /// Holds the request in progress during LoadAssetBundle and is set to null after each bundle,
    /// so outside code can read download progress.
    /// </summary>
    public WWW www { get; set; }

	// Property

	//AssetBundle
	public Dictionary<string, AssetBundleInfo> AssetBundleLIST 
	{ 
		get { return _assetBundleLIST; } 
	}
	
	// In case of 3D character changed texture in inventory,
	// It was explode due to lack of texture mem
	// So unload all previously used assetbundle
	public void ClearLoadedAssetBundle()
	{
		foreach (AssetBundleInfo info in AssetBundleLIST.Values)
		{
			if (info._assetBundle != null)
			{
				// Unload(false) frees the bundle data but leaves objects already loaded from it
				// alive, including the originals cached in _loadedAssets.
				info._assetBundle.Unload(false);
			}
		}
	}

    // Asset
    public Dictionary<string, AssetInfo> AssetLIST
    {
        get { return _assetLIST; }
    }

	public void ClearLoadedAssets()
	{
		// Only drops the cached originals; copies already handed out are unaffected, and the next
		// request loads the asset from its bundle again.
		_loadedAssets.Clear();
	}

	//리와인드 XML 파일 내에 액세스를 위해 함수를 로드
	public void LoadAssetBundleInfo()
	{
        //리와인드 XML 파일 내에 액세스를 위해 오브젝트 생성
		XmlDocument doc = new XmlDocument();
		string path = Application.dataPath + "/" + _assetBundleInfoPath;
        //문서 로드
		doc.Load(path);
        //리와인드 XML 파일 내의 모든 AssetBundleInfo 방문
		AssetBundleInfo(doc);
	}

    //Rewind xml 정보 정리 
	public void AssetBundleInfo(XmlDocument doc)
	{
		// Both lists are cleared first, so parsing replaces the catalogue instead of merging into
		// it. A duplicate bundle Name in the XML makes Add throw ArgumentException.
		_assetBundleLIST.Clear();
		_assetLIST.Clear();
        //리와인드 XML파일 내에서 root 밑의 하나의 노드 검색
		XmlNode decentNode = doc.SelectSingleNode("AssetBundleInfo");

		ServerUrl = NetConfig.ServerUrl;
		PatchUrl = NetConfig.patchUrl;

		//--------------------------------------------
		// AssetBundleInfos
		//--------------------------------------------
        //Rewind XML에서 AssetBundleInfos를 검색
		XmlNode abis = decentNode.SelectSingleNode("AssetBundleInfos");
        //AssetBundleInfos 내에서 AssetBundle List를 검색
		XmlNodeList abisList = abis.SelectNodes("AssetBundle");
        
        //AssetBundle 리스트 참조
		foreach (XmlNode abs in abisList)
		{
            //Rewind XMl의 AssetBundle 받아오기
			AssetBundleInfo absInfo = new AssetBundleInfo();
			absInfo._assetBundleName = abs.SelectSingleNode("Name").InnerText.Trim();
			absInfo._assetBundlePath = abs.SelectSingleNode("Path").InnerText.Trim();			
			// Name, Path, Ver and BuildType are required child nodes; a missing one gives a null
			// node and the access throws. Text is optional.
			absInfo._ver = uint.Parse(abs.SelectSingleNode("Ver").InnerText.Trim());
			absInfo._buildType = (eBuildType)int.Parse(abs.SelectSingleNode("BuildType").InnerText.Trim());
			XmlNode node = abs.SelectSingleNode("Text");
            if (node != null)
            {
                absInfo._textID = int.Parse(abs.SelectSingleNode("Text").InnerText.Trim());
            }
                                 
            _assetBundleLIST.Add(absInfo._assetBundleName, absInfo);
		}

		//--------------------------------------------
		// AssetInfos
		//--------------------------------------------
        //Rewind XML에서 AssetInfos 검색
		XmlNode ass = decentNode.SelectSingleNode("AssetInfos");
        //AssetInfos 내에서 Assert List 검색
		XmlNodeList assList = ass.SelectNodes("Asset");
		foreach (XmlNode _as in assList)
		{
			//asset Name
			AssetInfo assInfo = new AssetInfo();
			assInfo._assetBundleName = _as.SelectSingleNode("AssetBundleName").InnerText.Trim();
			assInfo._localPath = _as.SelectSingleNode("Path").InnerText.Trim();
			assInfo._ver = uint.Parse(_as.SelectSingleNode("Ver").InnerText.Trim());
			assInfo._md5 = _as.SelectSingleNode("Md5").InnerText.Trim();
			//Path를 뽑아서 LIST에 넣음
			// 마지막 부분 확장자를 잘라준 후 입력
			assInfo._assetName = assInfo._localPath.Remove(assInfo._localPath.LastIndexOf("."));
			
			// A second asset whose lower-cased name is already present makes Add throw; the
			// exception is caught and only reported, so the first entry stays. The bundle's own
			// _assetLIST below keeps the original letter case.
			try{
				_assetLIST.Add(assInfo._assetName.ToLower(), assInfo);			
			}catch{
				if(_showMsgBox == true)
				{
					MsgBox.Create("Not Found AssetList " + assInfo._assetName);
				}
			}
			// The asset's bundle must be listed in AssetBundleInfos; otherwise GetAssetBundleInfo
			// returns null.
			AssetBundleInfo abs = GetAssetBundleInfo(assInfo._assetBundleName);
			if (!abs._assetLIST.ContainsKey(assInfo._assetName))
			{
				abs._assetLIST.Add(assInfo._assetName, assInfo);
			}
		}
	}

	public IEnumerator LoadAssetBundle(Static.callBack callback, string path = "")
	{
		string strData = "Data/";
		// Downloaded files carry this suffix on the server, but the local copy is saved under the
		// bare bundle name.
		string extName = "_Android.unity3d";
		
		// _assetBundleLIST에 적재된 asset 숫자만큼 loop.
		foreach (AssetBundleInfo info in _assetBundleLIST.Values)
		{
			string fileUrl = string.Empty;
			//이 파일이 다운로드 파일인지 아닌지 플래그
			bool isFileWrite = false;
			//문자열 설정
			fileUrl = Help.GetUrl(Help.ePathType.LOCAL) + strData;
			//경로 존재하지 않으면 만들어줌
			if (Directory.Exists(fileUrl) == false)
			{
				Directory.CreateDirectory(fileUrl);
			}
			
			
			string msg = string.Empty;
			// 만들어준 경로에 file이 있으면
			if (File.Exists(fileUrl + info._assetBundleName) == true)
			{
				//저장된 version 정보가 있으면
				if (PlayerPrefs.HasKey(strData + info._assetBundleName) == true)
				{
					//파일의 version 정보가 현버젼보다 작으면
					int result = PlayerPrefs.GetInt(strData + info._assetBundleName);
                    if (result < info._ver)
                    {
                        if (Singleton<NetConfig>.Instance.IsOnlineFile == true)
						{
							fileUrl = Help.GetUrl(Help.ePathType.PATCH) + NetConfig.ApprochFolder
							+ info._assetBundleName + extName;
							isFileWrite = true;
							msg = string.Format(SlXmlMgr.Instance.GetUIText(1120001), info._assetBundleName);
						}
						else
						{
							fileUrl = "file://" + Help.GetUrl(Help.ePathType.LOCAL) + strData + info._assetBundleName;
							msg = string.Format(SlXmlMgr.Instance.GetUIText(1120002), info._assetBundleName);
						}
                    }
                    else
                    {
						fileUrl = "file://" + Help.GetUrl(Help.ePathType.LOCAL) + strData + info._assetBundleName;
						msg = string.Format(SlXmlMgr.Instance.GetUIText(1120002), info._assetBundleName);
                    }
				}
				else
				{
					//없으면 version 0으로 설정
					//처음 실행 시 여기로 온다.
					PlayerPrefs.SetInt(strData + info._assetBundleName, 0);
                    if (Singleton<NetConfig>.Instance.IsOnlineFile == true)
                    {
						fileUrl = Help.GetUrl(Help.ePathType.PATCH) + NetConfig.ApprochFolder
							+ info._assetBundleName + extName;
						isFileWrite = true;
                        msg = string.Format(SlXmlMgr.Instance.GetUIText(1120001), info._assetBundleName);
                    }
                    else
                    {
						fileUrl = "file://" + Help.GetUrl(Help.ePathType.LOCAL) + strData + info._assetBundleName;
						msg = string.Format(SlXmlMgr.Instance.GetUIText(1120002), info._assetBundleName);
                    }
				}
			}else{
				// 온라인 파일을 쓰고 있으면
				if (Singleton<NetConfig>.Instance.IsOnlineFile == true)
				{
					fileUrl = Help.GetUrl(Help.ePathType.PATCH) + NetConfig.ApprochFolder
							+ info._assetBundleName + extName;
					isFileWrite = true;
					msg = string.Format(SlXmlMgr.Instance.GetUIText(1120001), info._assetBundleName);
				}
				// 온라인 파일을 쓰고 있지 않으면
				else
				{
					fileUrl = "file://" + Help.GetUrl(Help.ePathType.LOCAL) + strData + info._assetBundleName;
					msg = string.Format(SlXmlMgr.Instance.GetUIText(1120002), info._assetBundleName);
                    
				}
			}

			KseLog.Log("down file : " + fileUrl + " " + info._ver);
			www = new WWW(fileUrl);		//Resource Loading 직전 모습

			if (callback != null)
			{
				callback("ProgressInfo", msg, www);
			}
			// Waits until the download or local read finishes.
			yield return www;
			KseLog.Log("Complete : " + fileUrl);

			// instruction
			if (string.IsNullOrEmpty(www.error) && www.isDone)
		    {
				KseLog.Log("resource loader down complete " + fileUrl);
				// write?
				if (isFileWrite)
				{
					
					string fileWritepath = Help.GetUrl(Help.ePathType.LOCAL) + strData + info._assetBundleName;

					// File.Create overwrites any older copy. The write is asynchronous and polled
					// every 0.01 seconds, so the frame loop keeps running meanwhile.
					using (FileStream fs = File.Create(fileWritepath))
					{
						IAsyncResult ar = fs.BeginWrite(www.bytes, 0, www.bytes.Length, null, fs);
						while (ar.IsCompleted == false)
						{
							yield return new WaitForSeconds(0.01f);
						}
						fs.EndWrite(ar);
					}

					// The version is recorded only after the bytes are written, so a failed
					// download keeps the old number and is fetched again later.
					PlayerPrefs.SetInt(strData + info._assetBundleName, (int)info._ver);
				}

				// The bundle must be taken from www before Dispose below.
				info._assetBundle = www.assetBundle;
			}
			www.Dispose();

			if (callback != null)
			{
				callback("EndProgress", info._assetBundle != null);
			}
			www = null;
			// 받지 못한 번들이 있으면 여기서 멈춤
			if (info._assetBundle == null)
			{
				// Stops at the first bundle that failed; later bundles stay unloaded and
				// "EndLoadAssetBundleInfo" is never sent.
				yield break;
			}
		}
		if (callback != null)
		{
			callback("EndLoadAssetBundleInfo", true);
		}
		yield return null;
	}


	// 찾는 AssetBundle을 쉽게 기억몇 함수로 감싸서 리턴
	public AssetBundleInfo GetAssetBundleInfo(string assetBundleName)
	{
		// Returns null for unknown names. Keys keep the letter case from the XML Name node.
		return _assetBundleLIST.ContainsKey(assetBundleName) ? _assetBundleLIST[assetBundleName] : null;
	}

	public AssetInfo GetAssetInfo(string assetName)
    {
        // Keys are lower-cased, so the caller must pass a lower-cased path; the GetAsset overloads
        // do this.
        return _assetLIST.ContainsKey(assetName) ? _assetLIST[assetName] : null;
    }

	/// <summary>
	/// Add throws if the bundle name is already present. For assets, AddAssetInfo keeps any entry
	/// that already exists under the same lower-cased name.
	/// </summary>
	public void AddAssetBundleInfo(AssetBundleInfo assetBundleInfo)
	{
		// AssetBundle 리스트 추가
		_assetBundleLIST.Add(assetBundleInfo._assetBundleName, assetBundleInfo);

		// 실제 파일 리스트 추가
		foreach (AssetInfo info in assetBundleInfo._assetLIST.Values)
		{
			AddAssetInfo(info);
		}
	}

	public bool RemoveAssetBundleInfo(string assetBundleName)
	{
		AssetBundleInfo info = GetAssetBundleInfo(assetBundleName);

		if (info == null)
		{
			return false;
		}
		//해당 Asset 삭제
		foreach (AssetInfo assetInfo in info._assetLIST.Values)
		{
			// Keys in _assetLIST are lower-cased, while the bundle's own list keeps the original
			// case, hence ToLower here.
			RemoveAssetInfo(assetInfo._assetName.ToLower());
		}

		info._assetLIST.Clear();

		if (info._assetBundle != null)
		{
			// Unload(true) also destroys every object already loaded from this bundle.
			info._assetBundle.Unload(true);
		}
		_assetBundleLIST.Remove(assetBundleName);

		return true;
	}

	public void ClearAssetBundleInfo()
	{
		_assetBundleLIST.Clear();
		// Fresh dictionaries replace the old ones, so references obtained earlier through
		// AssetBundleLIST or AssetLIST still point at the old, emptied dictionaries.
		_assetBundleLIST = new Dictionary<string, AssetBundleInfo>();

		_assetLIST.Clear();
		_assetLIST = new Dictionary<string, AssetInfo>();
	}

	public void AddAssetInfo(AssetInfo assetInfo)
	{
		// The first entry for a lower-cased name wins; later duplicates are ignored.
		string key = assetInfo._assetName.ToLower();
		if (_assetLIST.ContainsKey(key) == false)
		{
			_assetLIST.Add(key, assetInfo);
		}
	}

	public bool RemoveAssetInfo(string assetName)
	{
		if (_assetLIST.ContainsKey(assetName) == false)
		{
			return false;
		}
		_assetLIST.Remove(assetName);
		return true;
	}

	//Load AB 
	public void ReserveLoad(string path, Static.function func)
	{
		// Preloads an asset and queues func to be called without arguments when the load finishes.
		// If the asset is already cached, or either list already holds the path, it returns at
		// once and func is never registered.
		path = path.ToLower();

		if (GetLoadedAsset(path) != null)
			return;
			
		bool isContained = _reqAssetLoadLIST.ContainsKey(path);
		bool isContainedCallback = _reqAssetLoadCallBackLIST.ContainsKey(path);

		if(isContained || isContainedCallback)
			return;
		if (isContained == false)
		{
			_reqAssetLoadLIST.Add(path, func);
		}

		if (isContainedCallback == false)
		{
			// Entering the path in both lists makes the GetAsset overloads treat it as already in
			// flight and not start another load.
			_reqAssetLoadCallBackLIST.Add(path, null);
		}

		StartCoroutineLoad(path, true);
	}

	/// <summary>
	/// When NetConfig.IsLoadAssetBundle is set, a cached asset is returned as a new instance at
	/// once and func is not called. Otherwise null is returned and func is queued, to be called
	/// without arguments after the asynchronous load; the caller then calls again to get the
	/// instance. Without bundles it falls back to the synchronous overload and func is not called.
	/// </summary>
	public T GetAsset<T>(string path, Static.function func) where T : UnityEngine.Object
	{
		path = path.ToLower();
		UnityEngine.Object obj = null;
		if (Singleton<NetConfig>.Instance.IsLoadAssetBundle)
		{
			// 메모리에 로딩되어 있는 에셋을 리팩트한 에셋을 리턴
			UnityEngine.Object loaded = GetLoadedAsset(path);
			if (loaded == null)
			{
				bool isNew = false;

				if (_reqAssetLoadLIST.ContainsKey(path) == false)
				{
					isNew = true;
					_reqAssetLoadLIST.Add(path, null);
				}

				// This reassignment makes the isNew value set above irrelevant: a coroutine starts
				// unless the path is already pending in _reqAssetLoadCallBackLIST, where the other
				// overload records its loads.
				isNew = !_reqAssetLoadCallBackLIST.ContainsKey(path);

				if (isNew)
				{
					StartCoroutineLoad(path);
				}

				if (func != null)
				{
					// += on a null entry just stores func, since combining a delegate with null
					// yields the delegate.
					_reqAssetLoadLIST[path] += func;
				}
			}
			else
			{
				obj = GameObject.Instantiate(loaded);
			}
		}
		else
		{
			obj = GetAsset<T>(path, true);
		}

		return (T)obj;
	}

    /// <summary>
    /// 비동기 방식으로 AssetBundle에 있는 리소스 가져옴. 
    /// </summary>
    public T GetAsset<T>(string path, Static.functionParam1 func, bool showLoad = true) where T : UnityEngine.Object
    {
        path = path.ToLower();
        UnityEngine.Object obj = null;
		
		if (Singleton<NetConfig>.Instance.IsLoadAssetBundle)
		{
			// 메모리에 로딩되어 있는 에셋을 리팩트한 에셋을 리턴
			UnityEngine.Object loaded = GetLoadedAsset(path);
			if (loaded == null)
			{
				bool isNew = false;				
				// 요청하는 리스트에 요청한 게 없으면 추가해줌.
				if (_reqAssetLoadCallBackLIST.ContainsKey(path) == false)
				{
					isNew = true;						
					_reqAssetLoadCallBackLIST.Add(path, null);
				}

				// 요청하는 리스트에 요청한 게 있으면 건너뜀.				
				isNew = !_reqAssetLoadLIST.ContainsKey(path);
				
				// 요청
				if (isNew)
				{
					StartCoroutineLoad(path, showLoad);
				}

				// 메모리에 로딩이 끝나고, 함수&메서드 호출가능한 인수가 있으면.
				if (func != null )
				{
					_reqAssetLoadCallBackLIST[path] += func;                             
				}			
			}
			else
			{
				obj = GameObject.Instantiate(loaded);
				func(obj);
			}
		}
		else
		{
			obj = GetAsset<T>(path, true);
			func(obj);
		}
		return (T)obj;
	}

	protected void StartCoroutineLoad(string path, bool showLoad = true)
	{
		if (_coroutine == null)
		{
			_coroutine = new GameObject("Coroutine").AddComponent<CoroutineObject>();
		}

		// CoroutineObject receives the method plus path and showLoad, which arrive in the params
		// array of the CoroutineLoad overload below.
		_coroutine.SetCoroutine(CoroutineLoad, path, showLoad);
	}
	/// <summary>
	/// objects[0] is the path and objects[1] is showLoad. The path must be in _assetLIST and its
	/// bundle already loaded by LoadAssetBundle. The asset name inside the bundle is "Assets/" plus
	/// the local path. No-argument callbacks fire first, then instance callbacks. An exception from
	/// an instance callback is caught and logged, and the entry is still removed, so a later
	/// request starts a new load.
	/// </summary>
	private IEnumerator CoroutineLoad(params object[] objects)
	{
		string path = objects[0] as string;
		bool showLoad = (bool)objects[1];

		// 해당 Path의 AssetInfo와 해당 AssetInfo가 포함된 AssetBundleInfo를 가져옴
		AssetInfo assetInfo = GetAssetInfo(path);
		AssetBundleInfo assetBundleInfo = GetAssetBundleInfo(assetInfo._assetBundleName);

		// AssetBundle에서 비동기로 에셋을 로드.
        AssetBundleRequest request = assetBundleInfo._assetBundle.LoadAssetAsync("Assets/" + assetInfo._localPath);
		yield return request;

		// 해당 Async 동작이 다 끝나거나 취소되었으면.
		if (request.isDone == true)
        {
            AddLoadedAssets(path, request.asset);

			// AssetBundle 요청 리스트에 path가 포함되어 있을 때
            if (_reqAssetLoadLIST.ContainsKey(path))
            {
				// 해당 요청에 대한 action이 남아 있을 때
                if (_reqAssetLoadLIST[path] != null)
                {
					// 동작 수행
                    _reqAssetLoadLIST[path]();
                }
				// 요청 리스트에서 path 제거
                _reqAssetLoadLIST.Remove(path);
			}

            // AssetBundle 요청에 대한 Callback 리스트에 path가 포함되어 있으면.
            if (_reqAssetLoadCallBackLIST.ContainsKey(path))
            {
				// 해당 요청에 대한 action이 남아 있을 때
                if (_reqAssetLoadCallBackLIST[path] != null)
                {
					// 로드된 에셋의 instance를 만들어 callback에 넘김
                    try
                    {
                        UnityEngine.Object temp_go = GameObject.Instantiate(GetLoadedAsset(path));
						_reqAssetLoadCallBackLIST[path](temp_go);
                    }
                    catch
                    {
                        KseLog.Log("error");
                    }
				}
				// 수행 완료되면 제거
				_reqAssetLoadCallBackLIST.Remove(path);
			}
		}
	}
	


	/// <summary>
	/// Same flow as the params overload, but the instance callback is not wrapped in try/catch. An
	/// exception from that callback ends the coroutine before the path is removed from
	/// _reqAssetLoadCallBackLIST.
	/// </summary>
	private IEnumerator CoroutineLoad(object o)
    {
		string path = o as string;

		// 해당 Path의 AssetInfo와 해당 AssetInfo가 포함된 AssetBundleInfo를 가져옴
		AssetInfo assetInfo = GetAssetInfo(path);
		AssetBundleInfo assetBundleInfo = GetAssetBundleInfo(assetInfo._assetBundleName);

		// AssetBundle에서 비동기로 에셋을 로드.
        AssetBundleRequest request = assetBundleInfo._assetBundle.LoadAssetAsync("Assets/" + assetInfo._localPath);
        yield return request;

		// 해당 Async 동작이 다 끝나거나 취소되었으면.
		if (request.isDone == true)
        {
            AddLoadedAssets( path, request.asset );
            if (_reqAssetLoadLIST.ContainsKey(path))
            {
				// 해당 요청에 대한 action이 남아 있을 때
                if (_reqAssetLoadLIST[path] != null)
                {
					// 동작 수행
                    _reqAssetLoadLIST[path]();
                }
				// 요청 리스트에서 path 제거
                _reqAssetLoadLIST.Remove(path);
			}

            // AssetBundle 요청에 대한 Callback 리스트에 path가 포함되어 있으면.
            if (_reqAssetLoadCallBackLIST.ContainsKey(path))
            {
				// 해당 요청에 대한 action이 남아 있을 때
                if (_reqAssetLoadCallBackLIST[path] != null)
                {
					UnityEngine.Object temp_go = GameObject.Instantiate(GetLoadedAsset(path));
					_reqAssetLoadCallBackLIST[path](temp_go);
				}
				// 수행 완료되면 제거
				_reqAssetLoadCallBackLIST.Remove(path);
			}
		}
	}

	//Sync
	public T GetAsset<T>(string path, bool showMsg = true) where T : UnityEngine.Object
	{
		// Dispatches on T: GameObject goes to GetPrefab, TextAsset to GetText, and AudioClip to
		// GetSound. Any other T leaves resource null, which shows a MsgBox when showMsg is set and
		// returns null.
		string name = path.ToLower();
		object resource = null;
		
		//type에 따라서 해당 리소스를 찾음
		System.Type type = typeof(T);
		if (typeof(GameObject) == type)
		{
			resource = GetPrefab(name);
		}
		else if (typeof(TextAsset) == type)
		{
			resource = GetText(name);
		}

		if (typeof(AudioClip) == type)
		{
			resource = GetSound(name);
		}
		
		// 실패하면 여기로
		if (showMsg && resource == null)
		{
			MsgBox.Create("Not Found " + path);
		}		
		
		return (T)resource;
	}

    public GameObject GetPrefab(string path)
    {
        string _path = path.ToLower();
        return GetPrefabFromAsset(path);
    }

    protected GameObject GetPrefabFromAsset(string path)
    {
        return GetPrefabFromAsset(path, typeof(GameObject));
    }

    /// <summary>
    /// Checks the cache first, then loads synchronously from the bundle and caches the original.
    /// Any exception, for example from an unloaded bundle, is logged as a warning and leaves
    /// _object as it was. The returned copy is null if the asset is not a GameObject.
    /// </summary>
    protected GameObject GetPrefabFromAsset(string path, System.Type type)
    {
        string _path = path.ToLower();
        UnityEngine.Object _object = GetLoadedAsset(_path);
        try
        {
            if (_object == null && _assetLIST.ContainsKey(_path))
            {
                AssetInfo info = _assetLIST[_path];
                AssetBundleInfo bundleInfo = GetAssetBundleInfo(info._assetBundleName);
                _object = bundleInfo._assetBundle.LoadAsset("Assets/" + info._localPath, type);
                if (_object != null)
                    AddLoadedAssets(_path, _object);
            }
        }
        catch
        {
            KseLog.LogW("GetPrefab Fail - " + _path);
        }
        return _object != null ? GameObject.Instantiate(_object) as GameObject : null;
    }

    /// <summary>
    /// Does not lower-case path itself; the synchronous GetAsset passes it already lower-cased.
    /// When IsLoadAssetBundle is false, only text assets already in the cache can be returned.
    /// </summary>
    public UnityEngine.Object GetText(string path)
    {
        try
        {
            TextAsset textAsset = GetLoadedAsset(path) as TextAsset;
            if (textAsset == null && _assetLIST.ContainsKey(path))
            {
                AssetInfo info = _assetLIST[path];
                AssetBundleInfo bundleInfo = GetAssetBundleInfo(info._assetBundleName);
                string assetPath = "Assets/" + info._localPath;

                if (IsLoadAssetBundle == true)
                {
                    textAsset = bundleInfo._assetBundle.LoadAsset(assetPath, typeof(TextAsset)) as TextAsset;
                    if (textAsset != null)
                        AddLoadedAssets(path, textAsset);
                }
            }
            return textAsset != null ? TextAsset.Instantiate(textAsset) : null;
        }
        catch
        {
            KseLog.LogW("GetText Fail - " + path);
        }
        return null;
    }

    public UnityEngine.Object GetSound(string path)
    {
        string _path = path.ToLower();
        try
        {
            AudioClip audioClip = GetLoadedAsset(_path) as AudioClip;
            AssetInfo assetInfo = GetAssetInfo(_path);
            if (audioClip == null && assetInfo != null)
            {
                AssetBundleInfo bundleInfo = GetAssetBundleInfo(assetInfo._assetBundleName);
                string assetPath = "Assets/" + assetInfo._localPath;

                if (IsLoadAssetBundle == true)
                {
                    audioClip = bundleInfo._assetBundle.LoadAsset(assetPath, typeof(AudioClip)) as AudioClip;
                    if (audioClip != null)
                    {
                        AddLoadedAssets(_path, audioClip);
                    }
                    else if (_showMsgBox == true)
                    {
                        MsgBox.Create("LoadAsset Fail " + assetPath);
                    }
                }
            }
            // The two messages tell apart a path missing from the catalogue and a path that is
            // listed but could not be loaded.
            if (audioClip == null && _showMsgBox == true)
            {
                if (_assetLIST.ContainsKey(path) == false)
                    MsgBox.Create("Not Found AssetList " + path);
                else
                    MsgBox.Create("Not Found Asset " + path);
            }
            return audioClip != null ? AudioClip.Instantiate(audioClip) : null;
        }
        catch
        {
            KseLog.LogW("GetSound Fail - " + _path);
        }
        return null;
    }

    protected void AddLoadedAssets(string path, UnityEngine.Object asset)
    {
        string _path = path.ToLower();

        // Adds the path or overwrites its entry, so a repeated load replaces the cached original.
        if (_loadedAssets.ContainsKey(_path) == false)
        {
            _loadedAssets.Add(_path, null);
        }
        _loadedAssets[_path] = asset;
    }

    protected UnityEngine.Object GetLoadedAsset(string path)
    {
        string _path = path.ToLower();
        return _loadedAssets.ContainsKey(_path) ? _loadedAssets[_path] : null;
    }

    protected string GetSimilarFile(string sourcePath)
    {
        // Looks for a file in the same directory whose name matches case-insensitively without its
        // extension. For "Sound/Bgm/Title" the directory is "Sound/Bgm/" and the name is "title",
        // so sourcePath must not carry an extension. Returns the match relative to the app path,
        // or an empty string when nothing matches.
        string directory = sourcePath.Remove(sourcePath.LastIndexOf("/") + 1);
        string fileName = sourcePath.Replace(directory, string.Empty).ToLower();

        string removeDir = Singleton<NetConfig>.Instance.GetAppPath() + "/";
        string[] files = System.IO.Directory.GetFiles(Singleton<NetConfig>.Instance.GetAppPath() + "/" + directory);
        foreach ( string file in files )
        {
            // Unity .meta sidecar files are skipped so they are never returned as a match.
            if (file.Contains(".meta"))
                continue;
            string compareFileName = file.Remove(0, file.LastIndexOf("/") + 1).ToLower();
            compareFileName = compareFileName.Remove(compareFileName.LastIndexOf("."));

            if(compareFileName.ToLower() == fileName)
            {
                return file.Replace(removeDir, string.Empty);
            }
        }

        return string.Empty;
    }

    public T LoadFromResource<T>(string path) where T : UnityEngine.Object
    {
        UnityEngine.Object resource = GetResource(path);
        if( resource == null )
        {
            // The cache is keyed by the exact path. A null result from Resources.Load is also
            // stored, and GetResource then returns null again, so the next call retries the load.
            resource = UnityEngine.Resources.Load(path);
            _resourceObjects[path] = resource;
        }
        // Callers get a new instance; the cached original stays untouched.
        return (T)GameObject.Instantiate(resource);
    }

    protected UnityEngine.Object GetResource(string path)
    {
        return _resourceObjects.ContainsKey(path) ? _resourceObjects[path] : null;
    }
}
