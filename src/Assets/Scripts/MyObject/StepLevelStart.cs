/*
 * Overrides entry with an empty body, so none of the base behaviour runs: the object is not
 * activated and no enable or disable lists are applied.
 */
using UnityEngine;

public class StepLevelStart : Step
{
	public override void OnEnter()
	{
	}
}
