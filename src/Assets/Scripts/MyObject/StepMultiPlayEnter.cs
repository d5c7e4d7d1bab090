/*
 * Syncs the start of a multiplayer round. Entry prepares the stage. The first update counts this
 * player as ready and broadcasts "ready". Later updates wait until the ready count equals the user
 * count, then start the score displays, mark the round as playing with a time of 60, show the play
 * objects and advance.
 */
using UnityEngine;

public class StepMultiPlayEnter : Step
{
	protected bool _readySendMsg;

	public BaseMonoObject[] _multiScores = new BaseMonoObject[0];

	public override void OnEnter()
	{
		base.OnEnter();
		// Reset on each entry so the ready message is sent once per entry.
		_readySendMsg = false;
		BaseInstance<StageManager>.Instance.OnEnter();
	}

	public override void OnUpdate()
	{
		if (!_readySendMsg)
		{
			_readySendMsg = true;
			MonoSingleton<GameInfo>.Instance.MultiReadyCount++;
			MultiGameMsg multiGameMsg = new MultiGameMsg();
			multiGameMsg._msgName = "ready";
			string msg = JsonUtility.ToJson(multiGameMsg);
			MonoSingleton<MCGoogle>.Instance.SendMessageAll(Help.ConvertToByte(msg));
		}
		else if (MonoSingleton<GameInfo>.Instance.MultiUserCount == MonoSingleton<GameInfo>.Instance.MultiReadyCount)
		{
			foreach (BaseMonoObject multiScore in _multiScores)
			{
				multiScore.OnEnter();
			}
			MonoSingleton<GameInfo>.Instance.IsMultiPlaying = true;
			MonoSingleton<GameInfo>.Instance.MultiGameTime = 60f;
			BaseInstance<StageManager>.Instance._goPlayObjects.SetActive(true);
			BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
		}
	}
}
