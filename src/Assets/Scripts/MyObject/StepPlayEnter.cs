/*
 * Starts play, first offering to resume a stored game. If the save state is Ok or Prev, a message
 * box asks: OK loads the save and jumps to user input; Cancel clears the save and starts fresh.
 * With no usable save, play begins at once.
 */
using UnityEngine;

public class StepPlayEnter : Step
{
	public override void OnEnter()
	{
		base.OnEnter();
		BaseInstance<StageManager>.Instance.OnEnter();
		switch (BaseInstance<PlaySaveLoad>.Instance.hasSave())
		{
		case PlaySaveLoad.eSaveState.Ok:
		case PlaySaveLoad.eSaveState.Prev:
		{
			MsgBox msgBox = MsgBox.Create(1001038);
			msgBox.OnOK = ContinueGame;
			msgBox.OnCancel = ContinueCancel;
			break;
		}
		default:
			BaseInstance<StageManager>.Instance._goPlayObjects.SetActive(true);
			Next();
			break;
		}
	}

	protected void ContinueGame()
	{
		BaseInstance<StageManager>.Instance._goPlayObjects.SetActive(true);
		PlaySaveData playSaveData = BaseInstance<PlaySaveLoad>.Instance.Load();
		// If the load returns null, play still jumps to user input, with no saved data applied.
		if (playSaveData != null)
		{
			BaseInstance<PlaySaveLoad>.Instance.Load(playSaveData);
		}
		// Resumes at the input step, the step whose entry writes the save.
		BaseInstance<StepManager>.Instance.OnNextStep("StepUserInput");
	}

	protected void ContinueCancel()
	{
		BaseInstance<PlaySaveLoad>.Instance.Clear();
		BaseInstance<StageManager>.Instance._goPlayObjects.SetActive(true);
		Next();
	}
}
