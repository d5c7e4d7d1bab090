/*
 * A pickup that dies in one hit: its hp and maxhp reset to 1. When destroyed, it plays a sound,
 * creates a ball at its position and hands itself to StageObjectManager.AddObject.
 */
using UnityEngine;

public class GetBall : FieldObject 
{		
	//-------------------------------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();		
		Reset();
	}	
	
	//-------------------------------------------------------------------------------------------------
	public override void Reset()
	{
		// Resets only the hp values and the row count, without the base reset's move stop, lock
		// removal or label update.
		SetAttributeValue( eObjectAttribute.maxhp, 1.0f );
		SetAttributeValue( eObjectAttribute.hp, 1.0f );
		_pt.y = 0;
	}

	//-------------------------------------------------------------------------------------------------
	public override int Damage( float damage )
	{
		int retVal = base.Damage( damage );
		// Any damage zeroes the timer, even when base.Damage returned -1.
		MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy = 0f;
		
		return retVal;
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void OnAction()
	{	
		// 오브젝트 사라짐
		BaseInstance<SoundManager>.Instance.PlayEffectSound( "item_pickax", 1.0f );
		
		// 볼을 증가시킨다.
		Ball ball = BaseInstance<BallManager>.Instance.CreateBall();
		ball.GetBall( transform.position );
		
		// 볼이 사라지게 된다.
		BaseInstance<StageObjectManager>.Instance.AddObject( gameObject );		
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void OnMoveDown()
	{
		base.OnMoveDown();
		
		// 이동이 다 완료 되면?
		int moveCounter = Singleton<XmlManager>.Instance.GetXml( "StringData" ).GetInt( "FieldObjectMoveCount", Static._data );
		// Also hands the object to StageObjectManager once its row count has reached
		// FieldObjectMoveCount.
		if ( moveCounter <= _pt.y )
		{				
			BaseInstance<StageObjectManager>.Instance.AddObject( gameObject );
		}
	}
}
