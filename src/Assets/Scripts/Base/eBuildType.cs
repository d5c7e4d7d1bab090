// Build kind of an asset bundle, the int "BuildType" of AssetBundleInfo.xml.
public enum eBuildType
{
    /// <summary>
    /// The XML stores this number, so the value must stay fixed.
    /// </summary>
    Android = 0,
}
