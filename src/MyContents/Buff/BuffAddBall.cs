/*
 * Buff button that spends the configured cost item to add balls. Start shows the cost from the
 * Buff XML. OnEnter runs only while the button is enabled and checks funds and the ball limit
 * before anything is spent.
 */
using UnityEngine;

public class BuffAddBall : BaseMonoObject
{
    public UILabel _uiLabelCost;
    public UIButton _uiBtn;

    protected void Start()
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var cost = xml.GetInt("BuffAddBall", "Cost");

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

        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var name = "BuffAddBall";
        var costName = xml.GetString(name, "CostName");

        var item = MonoSingleton<ItemManager>.Instance.GetItem(costName);
        var cost = xml.GetInt(name, "Cost");
        if (item._count < cost)
        {
            var msgBox = MsgBox.Create(1001008, BaseInstance<TopUI>.Instance.transform);
            return;
        }

        // Refused once BallCount reaches MaxBallCount; both checks come before the deduction, so a
        // refusal costs nothing.
        if (MonoSingleton<GameInfo>.Instance.MaxBallCount <= MonoSingleton<GameInfo>.Instance.BallCount)
        {
            var msgBox = MsgBox.Create(1001009, BaseInstance<TopUI>.Instance.transform);
            return;
        }

        MonoSingleton<ItemManager>.Instance.SetItem(costName, item._count - cost, true);
        // BallCount rises by the XML Value for this buff.
        MonoSingleton<GameInfo>.Instance.BallCount += xml.GetInt(name, "Value");
    }
}
