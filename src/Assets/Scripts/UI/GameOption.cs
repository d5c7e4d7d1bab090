/*
 * Opens the options popup, loaded asynchronously. A loading flag blocks repeat requests until the
 * callback runs.
 */
using UnityEngine;

public class GameOption : BaseMonoObject
{
	protected bool _isLoading;

	public override void OnEnter()
	{
		if (!_isLoading)
		{
			_isLoading = true;
			string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_Option", Static._data);
			Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath, delegate(object get)
			{
				// Cleared in the callback, so one more request is possible only after the asset
				// has arrived.
				_isLoading = false;
				GameObject obj = get as GameObject;
				obj.GetComponent<BasePopup>().OnWindow();
			});
		}
	}
}
