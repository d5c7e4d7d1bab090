/*
 * Waits in multiplayer until the opponent's score is non-negative, then advances.
 */
using UnityEngine;

public class StepWaitOtherUserEnd : Step
{
	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnUpdate()
	{
		if (0 <= MonoSingleton<GameInfo>.Instance.OtherUserPlayScore)
		{
			BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
		}
	}
}
