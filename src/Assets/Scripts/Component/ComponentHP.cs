/*
 * Sets an object's current and maximum hit points from the stage level and per-object data, and
 * subtracts an integer amount when actioned.
 */
using UnityEngine;

public class ComponentHP : ObjectComponent 
{
	public override eObjectAttribute	Attribute { get { return eObjectAttribute.hp; } }

	public override void Init()
	{
		Reset();
	}
	
	public override void Reset()
	{
		// 체력 정보 
		StageLevelManager.StageLevelInfo info = BaseInstance<StageLevelManager>.Instance.stageLvInfo;
		// Maximum HP scales with the stage level: level 5 with a per-object hp of 3 gives 15. Both
		// values are written through the parent, which must already have its maxhp component
		// registered.
		float fMaxHP = MonoSingleton<GameInfo>.Instance.StageLevel * info.GetFloat( Parent.name, "hp" );
		Parent.SetAttributeValue( eObjectAttribute.maxhp, fMaxHP );
		Parent.SetAttributeValue( eObjectAttribute.hp, fMaxHP );
	}

	public override int	Action( object o )
	{
		int hp = Value<int>() - (int)o;
		Value( hp );
		return hp;
	}
}
