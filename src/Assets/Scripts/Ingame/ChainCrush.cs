/*
 * Shows a chain-crush banner whenever GameInfo.ChainCrush changes to 2 or more. The bonus rate
 * shown is (chain - 1) × 10, so a chain of 3 shows 20.
 */
using UnityEngine;

public class ChainCrush : BaseMonoObject
{
	protected int _occurLevel;
	protected long _chain;
	protected bool _isUpdated;

	public UILabel _uiLabel;
	public UILabel _uiLabelAddScoreRate;
	public Animation _ani;

	private void Update()
	{
		long chain = MonoSingleton<GameInfo>.Instance.ChainCrush;

		if(_chain != chain)
		{
			_isUpdated = true;

			_chain = chain;

			if(chain == 0)
				return;

			if(1 >= chain)
				return;

			_occurLevel = MonoSingleton<GameInfo>.Instance.StageLevel;

			_uiLabel.text = Help.NumLabel(_chain);
			_uiLabelAddScoreRate.text = string.Format(SlXmlMgr.Instance.GetUIText(1002011), Help.NumLabel((_chain - 1) * 10));

			Play();
		}
	}

	public override void Reset()
	{
		_isUpdated = false;
		_chain = 0;
		Stop();
	}

	/// <summary>
	/// If the chain changed since the previous OnEnter, it is kept. Otherwise OnEnter zeroes
	/// GameInfo.ChainCrush and plays the stop animation.
	/// </summary>
	public override void OnEnter()
	{
		if(_isUpdated)
		{
			_isUpdated = false;
			return;
		}

		MonoSingleton<GameInfo>.Instance.ChainCrush = 0;
		_chain = 0;
		Stop();
	}

	public void Play()
	{
		_ani.Stop();
		_ani.Play("chain_crush_start");
	}

	public void Stop()
	{
		_ani.Play("chain_crush_stop");
	}
}
