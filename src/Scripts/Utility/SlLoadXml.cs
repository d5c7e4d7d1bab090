/*
 * Feeds XML tables into SlXmlMgr on Awake, also in edit mode. Each TextAsset in xmlList is added
 * under its asset name. Each name in urlList is loaded as an asset bundle, and the text of its
 * main asset is added under that name. Bundle loads run as WWW coroutines, so those tables arrive
 * after the inline ones.
 */
using UnityEngine;
using System.Collections;
using System;

[ExecuteInEditMode]
public class SlLoadXml : MonoBehaviour
{
	public string[] urlList;
	public TextAsset[] xmlList;
	public bool _isLoadFromPatch;

	void Awake()
	{
		foreach (string url in urlList)
		{
			StartCoroutine(waitLoadXml(url));
		}
		
		if (xmlList != null)
		{
			foreach (TextAsset item in xmlList)
			{
				if (item != null)
				{
					ReadXml(item);
				}
			}
		}
	}
	
	public void ReadXml(TextAsset asset)
	{						
		// AddTable ignores names already present, case-insensitively, so the first load of a name
		// wins.
		SlXmlMgr.Instance.AddTable(asset.name, asset.text);
		
	}
	
	IEnumerator waitLoadXml(string url)
	{
		string fullUrl = "assetbundles/" + url + ".x";
		WWW download;
		
		if ( fullUrl.IndexOf("file://") == 0 || fullUrl.IndexOf("http://") == 0)
		{
			download = new WWW(fullUrl);		
		}
		if ( Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer )
		{
			download = new WWW(fullUrl);		
		}
		else
		{			
			// Outside web players the bundle is read from the folder above Application.dataPath,
			// e.g. url "items" gives .../../assetbundles/items.x.
			download = new WWW("file://" + Application.dataPath + "/../" + fullUrl);			
		}

		yield return download;
	
		AssetBundle assetBundle = download.assetBundle;
		if (assetBundle != null)
		{
			//create a variable to reference the text asset
			TextAsset 	tab = (TextAsset)assetBundle.mainAsset;		
			if (tab != null)
			{
				SlXmlMgr.Instance.AddTable(url, tab.text);	
			}
			// Unload(false) frees the bundle but keeps loaded assets; the text has already been
			// copied into the manager.
			assetBundle.Unload(false);
		}
		download.Dispose();
	}
}
