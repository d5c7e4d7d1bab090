/*
 * Opens a tooltip popup under TopUI, loading it asynchronously from the asset path named by
 * _toolTipPath. The enabled state maps onto the button, so a Step's enable and disable lists grey
 * it out.
 */
using UnityEngine;

public class ToolTip : BaseMonoObject
{
	public UIButton _uiBtn;

	public string _toolTipPath = string.Empty;

	/// <summary>
	/// Uses the button's enabled flag instead of the base state.
	/// </summary>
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
		string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString(_toolTipPath, Static._data);
		Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath, delegate(object get)
		{
			GameObject obj = (GameObject)get;
			Help.SetParent(obj.transform, BaseInstance<TopUI>.Instance.transform);
			obj.GetComponent<BasePopup>().OnWindow();
		});
	}
}
