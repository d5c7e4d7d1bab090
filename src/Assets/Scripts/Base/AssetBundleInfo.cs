/*
 * A serializable record of one asset bundle: its name, path, build type, text id and version, its
 * assets in a string-keyed map, the loaded bundle, and build and exclusion flags.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class AssetBundleInfo
{
    public string _assetBundleName = string.Empty;
    public string _assetBundlePath = string.Empty;
    public eBuildType _buildType;
    public int _textID = 0;
    public uint _ver = 0;

    public Dictionary<string, AssetInfo> _assetLIST = new Dictionary<string, AssetInfo>();

    public AssetBundle _assetBundle = null;
    public bool _isBuildTarget = false;
    public bool _isExcept = false;
}
