/*
 * Shows the ball level in a formatted label, polling GameInfo every frame and rewriting the text
 * only when the value changes.
 */
using UnityEngine;

public class BallLevel : BaseMonoObject
{
	public UILabel _uiLabel;

	/// <summary>
	/// Starting at -1 forces the first Reset to write the label.
	/// </summary>
	protected int _value = -1;

	public override void Init()
	{
		Reset();
	}

	public override void Reset()
	{
		if (_value != MonoSingleton<GameInfo>.Instance.BallLevel)
		{
			_value = MonoSingleton<GameInfo>.Instance.BallLevel;
			_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001004), Help.NumLabel(_value));
		}
	}

	private void Update()
	{
		Reset();
	}
}
