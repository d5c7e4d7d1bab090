/*
 * Drives the upgrade button for the ball. Label and enabled state come from the PickAxeUprade row
 * at the current BallLevel, where a Cost of 0 or less is shown as "--". Update polls BallLevel and
 * refreshes the label when it changes. Upgrade spends coins, adds damage and raises the level.
 */
using UnityEngine;

// 파일명 수정 Upgrade <= 현재 착용하고 있는 공 <= BallUpgrade <= 다음 공
public class BallUpgrade : BaseMonoObject
{
	protected int _upgradeCount;

	public UILabel _uiLabelUpgrade;
	public UIButton _uiBtn;

	private void Update()
	{
		if (_upgradeCount != MonoSingleton<GameInfo>.Instance.BallLevel)
		{
			_upgradeCount = MonoSingleton<GameInfo>.Instance.BallLevel;
			UpdateLabel();
		}
	}

	/// <summary>
	/// Reset zeroes _upgradeCount, so the next Update refreshes the label again whenever BallLevel
	/// is nonzero.
	/// </summary>
	public override void Init()
	{
		Reset();
	}

	public override bool IsEnable
	{
		get { return _uiBtn.isEnabled; }
		set
		{
			// The button can only be switched on if IsEnableUpgrade allows it.
			_uiBtn.isEnabled = value ? IsEnableUpgrade() : false;
		}
	}

	public override void Reset()
	{
		_upgradeCount = 0;
		UpdateLabel();
	}

	public void Upgrade()
	{
		if (false == IsEnable) return;
		XmlBaseDoc doc = Singleton<XmlManager>.Instance.GetXml("PickAxeUprade", string.Empty);
		int requirementCash = doc.GetInt(MonoSingleton<GameInfo>.Instance.BallLevel, "Cost");
		if (0 >= requirementCash)
		{
			_uiLabelUpgrade.text = "--";
			return;
		}
		int cash = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin);
		if (requirementCash > cash)
		{
			MsgBox.Create(1001008, BaseInstance<TopUI>.Instance.transform);
			return;
		}
		MonoSingleton<ItemManager>.Instance.SetItem(eItem.coin, cash - requirementCash, false);
		// Power is read before the increment, so the row of the level being left supplies the
		// bonus. Example: level 3 costing 500 with 800 coins leaves 300 coins and reaches level 4.
		MonoSingleton<GameInfo>.Instance.totalBallDamage += doc.GetFloat(MonoSingleton<GameInfo>.Instance.BallLevel, "Power");
		MonoSingleton<GameInfo>.Instance.BallLevel++;
		UpdateLabel();
		_uiBtn.isEnabled = IsEnableUpgrade();

		ShowStateLabel.Show(BaseInstance<PlayerCharacter>.Instance.Char._parentShowStateLabel.position, "level up", string.Empty);
	}
	protected bool IsEnableUpgrade()
	{
		XmlBaseDoc doc = Singleton<XmlManager>.Instance.GetXml("PickAxeUprade", string.Empty);
		int cost = doc.GetInt(MonoSingleton<GameInfo>.Instance.BallLevel, "Cost");
		// Only a cost of exactly 0 blocks here; otherwise the button depends on whether coins
		// cover the cost.
		if (0 == cost) return false;	// 0은 데이터가 없거나 끝. 한마디로 필등 불가능

		int cash = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin);
		return cost <= cash;
	}
	protected void UpdateLabel()
	{
		XmlBaseDoc doc = Singleton<XmlManager>.Instance.GetXml("PickAxeUprade", string.Empty);
		int value = doc.GetInt(MonoSingleton<GameInfo>.Instance.BallLevel, "Cost");
		if (0 >= value)
		{
			_uiLabelUpgrade.text = "--";
			return;
		}
		_uiLabelUpgrade.text = Help.NumLabel(value);
	}
}
