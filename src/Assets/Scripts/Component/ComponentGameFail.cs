/*
 * Plays a warning sound and spawns a warning effect at the world position passed in, which must be
 * a Vector3; FieldObject calls it when a gamefail object is one row from its move limit, and it
 * always returns 1.
 */
using UnityEngine;

public class ComponentGameFail : ObjectComponent
{
	//-------------------------------------------------------------------------------------------------
	public override eObjectAttribute	Attribute { get { return eObjectAttribute.gamefail;	} }
	
	
	//-------------------------------------------------------------------------------------------------
	public override int Action( object o )
	{
		// 경고 사운드 
		BaseInstance<SoundManager>.Instance.PlayEffectSound( "warning", 1.0f );
		
		// 경고 effect
		Effect effect = BaseInstance<EffectManager>.Instance.Create( "warning_dangerous_blick" );
		effect.transform.position = (Vector3)o;
		return 1;
	}
}
