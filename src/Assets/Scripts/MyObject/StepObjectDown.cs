/*
 * Starts a new turn: it enters the turn-start objects, spawns objects for the current stage level
 * and moves them. Once the event counter unlocks, it goes to the stage-end step if progress became
 * end, and to the normal next step otherwise.
 */
using UnityEngine;

public class StepObjectDown : Step
{
	public BaseMonoObject[] _turnStartEnters = new BaseMonoObject[0];

	public string _nextStepNameGameEnd = "StepStageEnd";

	public override void OnEnter()
	{
		base.OnEnter();
		// Set before the objects move, so code that checks progress sees play during the move.
		MonoSingleton<GameInfo>.Instance._progress = eStageProgress.play;
		foreach (BaseMonoObject turnStartEnter in _turnStartEnters)
		{
			turnStartEnter.OnEnter();
		}
		BaseInstance<StageObjectManager>.Instance.CreateObject(MonoSingleton<GameInfo>.Instance.StageLevel);
		BaseInstance<StageObjectManager>.Instance.MoveObject();
	}

	public override void OnUpdate()
	{
		// Waits for every event lock to clear, so the end check runs only after the movement has
		// settled.
		if (!BaseInstance<EventCountManager>.Instance.IsLock())
		{
			switch (MonoSingleton<GameInfo>.Instance._progress)
			{
			case eStageProgress.end:
				BaseInstance<StepManager>.Instance.OnNextStep(_nextStepNameGameEnd);
				break;
			default:
				BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
				break;
			}
		}
	}
}
