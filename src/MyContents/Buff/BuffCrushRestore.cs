/*
 * Buff that, for a cost, sets ChainCrush back to PrevChainCrush. Start shows the cost from the
 * Buff XML. The button can only be enabled while the two values differ, so it is unavailable when
 * there is nothing to restore.
 */
using UnityEngine;

public class BuffCrushRestore : BaseMonoObject
{
    public UILabel _uiLabelCost;
    public UIButton _uiBtn;

    public string _buffName = "BuffCrushRestore";

    protected void Start()
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var cost = xml.GetInt(_buffName, "Cost");

        _uiLabelCost.text = Help.NumLabel(cost);
    }

    public override bool IsEnable
    {
        get
        {
            return _uiBtn.isEnabled;
        }

        set
        {
            // Enabling is refused when ChainCrush already equals PrevChainCrush.
            _uiBtn.isEnabled = value ? (MonoSingleton<GameInfo>.Instance.PrevChainCrush != MonoSingleton<GameInfo>.Instance.ChainCrush) : false;
        }
    }

    public override void OnEnter()
    {
        if (false == IsEnable)
        {
            return;
        }

        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var costName = xml.GetString(_buffName, "CostName");

        var item = MonoSingleton<ItemManager>.Instance.GetItem(costName);
        var cost = xml.GetInt(_buffName, "Cost");
        if (item._count < cost)
        {
            var msgBox = MsgBox.Create(1001008, BaseInstance<TopUI>.Instance.transform);
            return;
        }

        MonoSingleton<ItemManager>.Instance.SetItem(costName, item._count - cost, true);
        // For example, PrevChainCrush 5 and ChainCrush 0 leave ChainCrush at 5, after which the
        // button is disabled.
        MonoSingleton<GameInfo>.Instance.ChainCrush = MonoSingleton<GameInfo>.Instance.PrevChainCrush;
        IsEnable = false;
    }
}
