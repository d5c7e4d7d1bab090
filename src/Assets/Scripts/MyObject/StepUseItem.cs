/*
 * Waits until no event lock is held, then advances; items are presumably resolved while it waits.
 */
using UnityEngine;

public class StepUseItem : Step
{
	public override void OnUpdate()
	{
		if (!BaseInstance<EventCountManager>.Instance.IsLock())
		{
			BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
		}
	}
}
