/*
 * Offers a one-time continue after a run ends. If a continue has already been used or the game is
 * multiplayer, it passes straight to the next step without showing anything; otherwise it opens
 * the continue popup as a child of this step.
 */
using UnityEngine;

public class StepContinue : Step
{
	public override void OnEnter()
	{
		// Set before the early exit, so progress becomes result on both paths.
		MonoSingleton<GameInfo>.Instance._progress = eStageProgress.result;
		if (0 < MonoSingleton<GameInfo>.Instance.ContinueCount || MonoSingleton<GameInfo>.Instance.IsMulti)
		{
			BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
			return;
		}
		base.OnEnter();
		string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_Contine", Static._data);
		GameObject asset = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath);
		Help.SetParent(asset.transform, base.transform);
		asset.GetComponent<BasePopup>().OnWindow();
	}
}
