/*
 * Shows the balls not yet fired this volley against the maximum. With 30 balls and 12 shot it
 * shows 18, and after a recall it shows 0.
 */
using UnityEngine;

public class LabelBallCount : MonoBehaviour
{
	public UILabel _uiLabel;

	protected int _value = -1;

	private void Update()
	{
		_value = MonoSingleton<GameInfo>.Instance.BallCount - BaseInstance<BallManager>.Instance.ShotCount;
		_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001005), Help.NumLabel(_value), MonoSingleton<GameInfo>.Instance.MaxBallCount);
	}
}
