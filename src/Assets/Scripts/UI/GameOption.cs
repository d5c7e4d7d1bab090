using UnityEngine;

public class GameOption : BaseMonoObject
{
	protected bool _isLoading;

	public override void OnEnter()
	{
		if (!_isLoading)
		{
			_isLoading = true;
			string @string = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_Option", Static._data);
			Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(@string, delegate(object @get)
			{
				_isLoading = false;
				GameObject gameObject = @get as GameObject;
				gameObject.GetComponent<BasePopup>().OnWindow();
			});
		}
	}
}
