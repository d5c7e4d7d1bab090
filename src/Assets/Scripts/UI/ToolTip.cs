using UnityEngine;

public class ToolTip : BaseMonoObject
{
	public UIButton _uiBtn;

	public string _toolTipPath = string.Empty;

	public override bool IsEnable
	{
		get
		{
			return _uiBtn.isEnabled;
		}
		set
		{
			_uiBtn.isEnabled = value;
		}
	}

	public override void OnEnter()
	{
		string @string = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString(_toolTipPath, Static._data);
		Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(@string, delegate(object @get)
		{
			GameObject gameObject = (GameObject)@get;
			Help.SetParent(gameObject.transform, BaseInstance<TopUI>.Instance.transform);
			gameObject.GetComponent<BasePopup>().OnWindow();
		});
	}
}
