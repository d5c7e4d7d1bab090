/*
 * Runs the level-failed sequence. In multiplayer it also locks the event counter and broadcasts
 * the final score in a "game end" message. Each update drives LevelFail until it allows moving on,
 * then goes to the wait-for-opponent step in MultiScore mode or the normal next step otherwise.
 */
using UnityEngine;

public class StepLevelFail : Step
{
	public string _nextMultiStepName = "StepWaitOtherUserEnd";

	public override void OnEnter()
	{
		base.OnEnter();
		BaseInstance<LevelFail>.Instance.OnEnter();
		if (MonoSingleton<GameInfo>.Instance.IsMulti)
		{
			// Registers this step as a lock holder on the event counter.
			BaseInstance<EventCountManager>.Instance.Lock(this);
			MultiGameMsg multiGameMsg = new MultiGameMsg();
			multiGameMsg._msgName = "game end";
			multiGameMsg._packet = 1;
			// The score is sent as text in the JSON field.
			multiGameMsg._strJson = MonoSingleton<GameInfo>.Instance.PlayScore.ToString();
			string json = JsonUtility.ToJson(multiGameMsg);
			MonoSingleton<MCGoogle>.Instance.SendMessageAll(Help.ConvertToByte(json));
		}
	}

	public override void OnUpdate()
	{
		if (BaseInstance<LevelFail>.Instance.IsEnableNext())
		{
			switch (MonoSingleton<GameInfo>.Instance.GamePlayType)
			{
			case eGamePlayType.MultiScore:
				BaseInstance<StepManager>.Instance.OnNextStep(_nextMultiStepName);
				break;
			default:
				BaseInstance<StepManager>.Instance.OnNextStep(_nextStepName);
				break;
			}
		}
		else
		{
			BaseInstance<LevelFail>.Instance.OnUpdate();
		}
	}
}
