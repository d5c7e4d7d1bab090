/*
 * Refreshes the best-level label only when GameInfo.BestLevel changes. The starting value of -1
 * forces the first write.
 */
using UnityEngine;

public class LabelBestLevel : BaseMonoObject
{
	public UILabel _uiLabel;

	protected int _value = -1;

	public override void Reset()
	{
		if(_value != MonoSingleton<GameInfo>.Instance.BestLevel)
		{
			_value = MonoSingleton<GameInfo>.Instance.BestLevel;
			_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001000), Help.NumLabel(_value));
		}
	}

	private void Update()
	{
		Reset();
	}
}
