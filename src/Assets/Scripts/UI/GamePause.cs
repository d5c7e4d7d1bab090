/*
 * Hooks the pause callback to open the in-game options popup. The popup is skipped while play or
 * blick_down is in progress, and Reset unhooks the callback.
 */
using UnityEngine;

public class GamePause : BaseMonoObject
{
	public override void Reset()
	{
		MonoSingleton<WindowManager>.Instance.callbackPause -= Pause;
	}

	public override void OnEnter()
	{
		// Removing first keeps the handler registered at most once.
		MonoSingleton<WindowManager>.Instance.callbackPause -= Pause;
		MonoSingleton<WindowManager>.Instance.callbackPause += Pause;
	}

	public void Pause()
	{
		switch (MonoSingleton<GameInfo>.Instance._progress)
		{
		// No popup during these phases.
		case eStageProgress.play:
		case eStageProgress.blick_down:
			break;
		default:
		{
			string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_IngameOption", Static._data);
			GameObject asset = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath);
			Help.SetParent(asset.transform, BaseInstance<TopUI>.Instance.transform);
			asset.GetComponent<BasePopup>().OnWindow();
			break;
		}
		}
	}
}
