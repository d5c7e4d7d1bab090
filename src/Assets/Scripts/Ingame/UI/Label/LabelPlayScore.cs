/*
 * Animated play-score label. Update watches GameInfo.PlayScore and either counts up over 0.3 or
 * jumps directly, depending on isCountAnimation.
 */
using UnityEngine;

public class LabelPlayScore : BaseMonoObject
{
	protected ElapseNumberCount _elapNumCount;
	protected long _value;

	public UILabel _uiLabel;
	public bool isCountAnimation = true;

	private void Start()
	{
		_elapNumCount = ElapseNumberCount.Create();
		_elapNumCount.enabled = false;
		_elapNumCount._selfDestroy = false;
		Count(0);
	}

	private void OnDestroy()
	{
		if(_elapNumCount != null)
		{
			Destroy(_elapNumCount.gameObject);
			_elapNumCount = null;
		}
	}

	public override void Reset()
	{
		// Displays 0 but keeps _value, so the next Update animates from the last tracked score.
		Count(0);
	}

	private void Update()
	{
		if(_value != MonoSingleton<GameInfo>.Instance.PlayScore)
		{
			if(isCountAnimation)
			{
				_elapNumCount.SetCount(0.3f, _value, MonoSingleton<GameInfo>.Instance.PlayScore, Count);
			}
			else
			{
				Count(MonoSingleton<GameInfo>.Instance.PlayScore);
			}

			_value = MonoSingleton<GameInfo>.Instance.PlayScore;
		}
	}

	protected void Count(double val)
	{
		nuValue num = new nuValue(((long)val).ToString());
		_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001001), num.ToString());
	}
}
