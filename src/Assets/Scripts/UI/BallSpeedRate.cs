/*
 * Switches the ball speed between 1x and 2x from a toggle and shows the current rate in a label.
 */
using UnityEngine;

public class BallSpeedRate : BaseMonoObject
{
	public UILabel _uiLabel;

	public override void Reset()
	{
		GetComponent<UIToggle>().value = false;
		ExchangeBallSpeed(null);
		UpdateLabel();
	}

	public void ExchangeBallSpeed(UIToggle toggle)
	{
		// A null toggle always resets to 1x; a real toggle only takes effect while the game is
		// playing.
		if (toggle == null || MonoSingleton<GameInfo>.Instance.IsPlaying)
		{
			if (toggle != null)
			{
				MonoSingleton<GameInfo>.Instance.BallSpeedRate = ((!toggle.value) ? 1 : 2);
			}
			else
			{
				MonoSingleton<GameInfo>.Instance.BallSpeedRate = 1f;
			}
			UpdateLabel();
		}
	}

	protected void UpdateLabel()
	{
		// The rate is cast to int for display, so 2.0 shows as 2.
		_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001003), (int)MonoSingleton<GameInfo>.Instance.BallSpeedRate);
	}
}
