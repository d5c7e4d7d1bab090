/*
 * A serializable record of one asset: its name, owning bundle, local path, MD5, version and loaded
 * object.
 */
using UnityEngine;

[System.Serializable]
public class AssetInfo
{
    public string _assetName;
    public string _assetBundleName;
    public string _localPath;
    public string _md5;
    public uint _ver = 1u;

    public UnityEngine.Object _object = null;
}
