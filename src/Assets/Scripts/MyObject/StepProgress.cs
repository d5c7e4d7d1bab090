/*
 * Waits for a shot to finish. While the event counter stays locked, it counts time and calls
 * BallCollect each time the collect interval passes. Once unlocked, it raises the stage level and
 * advances.
 */
using UnityEngine;

public class StepProgress : Step
{
	protected float _collectBallTime = 5f;

	public override void OnEnter()
	{
		base.OnEnter();
		MonoSingleton<GameInfo>.Instance._progress = eStageProgress.play;
		_collectBallTime = Singleton<XmlManager>.Instance.GetXml("StringData").GetFloat("CollectBallTime", Static._data);
		MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy = 0f;
	}

	public override void OnUpdate()
	{
		if (BaseInstance<EventCountManager>.Instance.IsLock())
		{
			MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy += Time.deltaTime;
			if (_collectBallTime <= MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy)
			{
				// Subtracts rather than zeroing so leftover time carries over: with a 5s interval,
				// 5.02 becomes 0.02.
				MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy -= _collectBallTime;
				BaseInstance<BallManager>.Instance.BallCollect();
			}
		}
		else
		{
			// One shot finished, so the level goes up by one before the next step.
			MonoSingleton<GameInfo>.Instance.StageLevel++;
			BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
		}
	}
}
