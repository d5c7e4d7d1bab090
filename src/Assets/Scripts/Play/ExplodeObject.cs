/*
 * A Character target whose Hp scales with stage level and which reacts to the remove and
 * monsterHit commands.
 */
using UnityEngine;

public class ExplodeObject : Character
{
    public override void Init()
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("ExplodeManager");
        // Hp is the XML value for this object's name times StageLevel, e.g. 100 at level 3 gives
        // 300; it is set before base.Init so objects initialized there that read Hp see the scaled
        // value.
        var hp = xml.GetInt(this.name, "Hp") * MonoSingleton<GameInfo>.Instance.StageLevel;
        SetField("Hp", hp);

        base.Init();
    }

    public override void OnCommand(object o)
    {
        var str = o as string;
        switch(str)
        {
            case "remove":
                BaseInstance<ExplodeManager>.Instance.DefeatExplodeObject(this);
                break;

            case "monsterHit":
                OnState("hit");
                // Touch damage is StageLevel times 3, e.g. 12 at level 4.
                var atk = MonoSingleton<GameInfo>.Instance.StageLevel * 3;
                BaseInstance<ExplodeManager>.Instance.AttackHitToObject(atk);
                break;
        }
    }
}
