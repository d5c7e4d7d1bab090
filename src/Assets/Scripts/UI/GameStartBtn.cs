/*
 * Forwards a button entry to GameStart, so every start button uses the same routing.
 */
using UnityEngine;

public class GameStartBtn : BaseMonoObject
{
	public override void OnEnter()
	{
		BaseInstance<GameStart>.Instance.OnEnter();
	}
}
