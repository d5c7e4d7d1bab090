/*
 * Shows total ball power as BallCount times per-ball damage, truncated to an integer. For example,
 * 30 balls at 2.5 give 75.
 */
using UnityEngine;

public class LabelBallTotalPower : BaseMonoObject
{
	public UILabel _uiLabel;

	protected float _value = -1;

	private void Update()
	{
		float dmg = MonoSingleton<GameInfo>.Instance.totalBallDamage;
		int     val = (int)(MonoSingleton<GameInfo>.Instance.BallCount * dmg);
		nuValue num = new nuValue(val.ToString());
		_uiLabel.text = num.ToString();
	}
}
