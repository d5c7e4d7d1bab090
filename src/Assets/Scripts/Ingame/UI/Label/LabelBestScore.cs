/*
 * Refreshes the best-score label only when GameInfo.BestScore changes. The starting value of -1
 * forces the first write.
 */
using UnityEngine;

public class LabelBestScore : BaseMonoObject
{
	public UILabel _uiLabel;

	protected long _value = -1;

	public override void Reset()
	{
		if(_value != MonoSingleton<GameInfo>.Instance.BestScore)
		{
			_value = MonoSingleton<GameInfo>.Instance.BestScore;
			_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001000), Help.NumLabel(_value));
		}
	}

	private void Update()
	{
		Reset();
	}
}
