/*
 * Asks for confirmation with a "Game Exit" message box under TopUI, and quits when OK is chosen.
 */
using UnityEngine;

public class GameExit : BaseMonoObject
{
	public override void OnEnter()
	{
		MsgBox msgBox = MsgBox.Create("Game Exit", BaseInstance<TopUI>.Instance.transform);
		msgBox.OnOK = Exit;
	}

	public void Exit()
	{
		RenviliaLog.Log("Application.Quit()");
		Application.Quit();
	}
}
