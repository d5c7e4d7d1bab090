/*
 * Animated counter label for an item count, coins by default. Start shows 0 and sets _value to 0,
 * so the first Update animates up to the real count.
 */
using UnityEngine;

public class LabelGetCoin : BaseMonoObject
{
	protected ElapseNumberCount _elapNumCount;

	public UILabel _uiLabel;

	protected int _value = -1;

	protected void Start()
	{
		_value = 0;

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
		// Shows the current count immediately without changing _value.
		Count( GetCount() );
	}

	protected void Update()
	{
		if(0 <= _value)
		{
			int val = GetCount();

			if(_value != val)
			{
				// Animates from the last shown value to the new count over 0.3, passing values to
				// Count.
				_elapNumCount.SetCount(0.3f, _value, val, Count);
				_value = val;
			}
		}
	}

	protected void Count(double val)
	{
		_uiLabel.text = string.Format(SlXmlMgr.Instance.GetUIText(1001001), Help.NumLabel((int)val));
	}

	protected virtual int GetCount()
	{
		return MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin);
	}
}
