/*
 * A UI root that looks up the StageManager asset path on Start, loads the asset synchronously and
 * attaches it under itself, so stage play is created along with the top UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TopUI : BaseManager<TopUI>
{
    void Start()
    {
        string asset = Singleton<XmlManager>.Instance.GetXml("AssetPath", string.Empty).GetString("StageManager", Static._data);
        GameObject stageManager = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(asset, true);
        Help.SetParent(stageManager.transform, this.transform, Help.eSetAttachType.RESTORE);
    }
}
