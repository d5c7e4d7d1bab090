/*
 * A Character whose stats come from the row of the Character XML chosen by Index. Init copies that
 * row's AttackPower into the field store. The attackhit command passes that value to
 * ExplodeManager as the damage for a hit. Static helpers read the name, asset name and per-target
 * attack times for any row, and each fetches the XML again.
 */
using UnityEngine;
using DigitalRuby.LightningBolt;

public class ExplodeCharacter : Character
{
    protected int _index;
    protected float _elapsedTime;

    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    /// <summary>
    /// Index must be set before Init, since the AttackPower lookup uses it.
    /// </summary>
    public override void Init()
    {
        base.Init();

        var xml = Singleton<XmlManager>.Instance.GetXml("Character");

        SetField("AttackPower", xml.GetFloat(_index, "AttackPower"));
    }

    public override void OnCommand(object o)
    {
        var str = o as string;
        switch(str)
        {
            case "attackhit":
                // AttackPower is read back as float, the type Init stored.
                BaseInstance<ExplodeManager>.Instance.AttackHitToObject(GetField<float>("AttackPower"));
                break;
        }
    }

    public float GetAttackTime(string targetType)
    {
        // Any targetType other than stone, goldbox or monster, matched case-sensitively, keeps the
        // 30-second default.
        var time = 30.0f;

        switch(targetType)
        {
            case "stone":
                time = GetStoneAttackTimer(_index);
                break;

            case "goldbox":
                time = GetAttackGoldBox(_index);
                break;

            case "monster":
                time = GetAttackMonsterTime(_index);
                break;
        }

        return time;
    }

    public static string GetName(int index)
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Character");
        return xml.GetString(index, "Name");
    }

    public static string GetAssetName(int index)
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Character");
        return xml.GetString(index, "AssetName");
    }

    public static float GetStoneAttackTimer(int index)
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Character");
        return xml.GetFloat(index, "AttackStoneTime");
    }

    public static float GetAttackGoldBox(int index)
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Character");
        return xml.GetFloat(index, "AttackGoldBox");
    }

    public static float GetAttackMonsterTime(int index)
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Character");
        return xml.GetFloat(index, "AttackMonsterTime");
    }
}
