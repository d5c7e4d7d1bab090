/*
 * Buff that, for a cost, extends the number of turns balls stay at minimum size. Start reads the
 * cost under the name held in GameInfo's field names. OnEnter reads it by the literal name, checks
 * the balance and adds turns.
 */
using UnityEngine;

public class BuffMiniBallSize : BaseMonoObject
{
    public UILabel _uiLabelCost;
    public UIButton _uiBtn;

    protected void Start()
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var cost = xml.GetInt(MonoSingleton<GameInfo>.Instance._fieldNames._buffMiniBallSize, "Cost");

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
            _uiBtn.isEnabled = value;
        }
    }

    public override void OnEnter()
    {
        if (false == IsEnable)
        {
            return;
        }

        var gameInfo = MonoSingleton<GameInfo>.Instance;
        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var name = "BuffMiniBallSize";
        var costName = xml.GetString(name, "CostName");

        var itemCount = MonoSingleton<ItemManager>.Instance.ItemCount(costName);
        var cost = xml.GetInt(name, "Cost");
        if (itemCount < cost)
        {
            var msgBox = MsgBox.Create(1001008, BaseInstance<TopUI>.Instance.transform);
            return;
        }

        MonoSingleton<ItemManager>.Instance.SetItem(costName, itemCount - cost, true);
        // Adds to any remaining turns rather than replacing them: 2 left plus a configured 3 gives
        // 5.
        gameInfo.BallMinSizeTurn += gameInfo.GetField<int>(gameInfo._fieldNames._buffMiniBallSizeTurn);
    }
}
