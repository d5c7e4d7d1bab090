/*
 * Prepares one aiming turn: it readies the ball, enables and resets the drag input, and saves play
 * state. A resumed game therefore restarts at this step. Leaving turns the drag input off again.
 */
using UnityEngine;

public class StepUserInput : Step
{
	public override void OnEnter()
	{
		base.OnEnter();
		MonoSingleton<GameInfo>.Instance.OnUpdate();
		BaseInstance<BallManager>.Instance.BallReady();
		BaseInstance<ShotDrag>.Instance.On(true);
		BaseInstance<ShotDrag>.Instance.Reset();
		BaseInstance<PlaySaveLoad>.Instance.Save();
	}

	public override void OnLeave()
	{
		// Disabled on leave so presses during other steps cannot fire a shot.
		BaseInstance<ShotDrag>.Instance.On(false);
		base.OnLeave();
	}
}
