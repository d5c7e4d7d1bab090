/*
 * Shows the title screen. It opens the lobby popup, clears every event lock, hides the play
 * objects, hooks the pause callback to an exit prompt, resets collected state and shows the banner
 * ad. Leaving hides the banner and unhooks the callback.
 */
using UnityEngine;

public class StepTitle : Step
{
	public override void OnEnter()
	{
		base.OnEnter();
		MonoSingleton<GameInfo>.Instance._progress = eStageProgress.title;
		string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_Lobby", Static._data);
		GameObject asset = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath);
		Help.SetParent(asset.transform, BaseInstance<TopUI>.Instance.transform);
		asset.GetComponent<BasePopup>().OnWindow();
		// Clears any locks left over from a previous game so later steps do not stall waiting on
		// them.
		BaseInstance<EventCountManager>.Instance.ClearLock();
		BaseInstance<StageManager>.Instance._goPlayObjects.SetActive(false);
		// Removing before adding keeps the handler registered at most once across repeated
		// entries.
		MonoSingleton<WindowManager>.Instance.callbackPause -= ExecuteGameExit;
		MonoSingleton<WindowManager>.Instance.callbackPause += ExecuteGameExit;
		// The ad component may be absent, hence the check.
		if (BaseInstance<ShowUnityAds>.Instance != null)
		{
			BaseInstance<ShowUnityAds>.Instance.OnClose();
		}
		BaseInstance<CollectManager>.Instance.Reset();
		AdsMgr.Inst.ShowBannerAds();
	}

	public override void OnLeave()
	{
		AdsMgr.Inst.HideBannerAds();
		MonoSingleton<WindowManager>.Instance.callbackPause -= ExecuteGameExit;
		base.OnLeave();
	}

	protected void ExecuteGameExit()
	{
		MsgBox msgBox = MsgBox.Create(SlXmlMgr.Instance.GetUIText(1001013));
		// Quits only if the player confirms.
		msgBox.OnOK = Quit;
	}

	protected void Quit()
	{
		RenviliaLog.Log("Application.Quit()");
		Application.Quit();
	}
}
