/*
 * Refreshes the current-level label only when GameInfo.StageLevel changes. The starting value of
 * -1 forces the first write.
 */
using UnityEngine;

public class LabelCurrLevel : BaseMonoObject
{
	public UILabel _uiLabel;

	protected int _value = -1;

	public override void Reset()
	{
		Update();
	}

	private void Update()
	{
		if(_value != MonoSingleton<GameInfo>.Instance.StageLevel)
		{
			_value = MonoSingleton<GameInfo>.Instance.StageLevel;
			_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001001), Help.NumLabel(_value));
		}
	}
}
