/*
 * Starts a game by play type. MultiScore starts a multiplayer stage and goes to the multiplayer
 * step; every other type starts a normal stage and goes to the single-player step.
 */
using UnityEngine;

public class GameStart : BaseInstance<GameStart>
{
	public string _nextStepName = string.Empty;

	public string _nextMultiStepName = string.Empty;

	public override void OnEnter()
	{
		switch (MonoSingleton<GameInfo>.Instance.GamePlayType)
		{
		case eGamePlayType.MultiScore:
			BaseInstance<StageManager>.Instance.MultiGameStart();
			BaseInstance<StepManager>.Instance.OnNextStep(_nextMultiStepName);
			break;
		default:
			BaseInstance<StageManager>.Instance.GameStart();
			BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
			break;
		}
	}
}
