/*
 * A lobby popup whose buttons open other popups or call Google game services. OnPopup maps a name
 * to an asset path through the AssetPath table, loads it through a callback, attaches it under
 * TopUI and opens it.
 */
using UnityEngine;

public class Popup_Lobby : BasePopup
{
    public GameObject[] _multiObjects = new GameObject[0];
    public UIGrid _uiGrid;

    public override void OnWindow()
    {
        gameObject.SetActive(true);
        foreach (GameObject obj in _multiObjects)
        {
            // These objects show only in the test version.
            obj.SetActive(Singleton<NetConfig>.Instance.IsTestVer);
        }

        // Re-lays out the grid after the visibility changes above.
        _uiGrid.Reposition();
    }

    public override void OnClose()
    {
        Destroy(gameObject);
    }

    public void OnBuyCoin()
    {
    }

    public void OnBuyCash()
    {
        OnPopup("Popup_shop");
    }

    public void OnOption()
    {
    }

    public void OnBuyAdventurer()
    {
    }

    public void OnRank()
    {
        OnPopup("Popup_rank");
    }

    public void OnAchieve()
    {
    }

    public void OnMail()
    {
    }

    public void ShowWaitingRoomUI()
    {
        MonoSingleton<MCGoogle>.Instance.ShowWaitingRoomUI();
    }

    public void QuickStartGame()
    {
        MonoSingleton<MCGoogle>.Instance.StartQuickGame();
    }

    protected void OnPopup(string assetName)
    {
        string asset = Singleton<XmlManager>.Instance.GetXml("AssetPath", string.Empty).GetString(assetName, Static._data);
        // The callback receives the loaded object, which is parented under TopUI before OnWindow
        // so the popup opens in place.
        Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(asset, delegate (object get)
        {
            GameObject obj = (GameObject)get;
            Help.SetParent(obj.transform, BaseInstance<TopUI>.Instance.transform, Help.eSetAttachType.RESTORE);
            obj.GetComponent<BasePopup>().OnWindow();
        }, true);
    }
}
