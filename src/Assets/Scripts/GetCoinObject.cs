/*
 * A dropped coin that arcs to the floor, bounces, waits to be collected, then flies to the shot
 * position and adds its count to an item. OnAction sends it along a Bezier path to a random floor
 * point. MoveEnd repeats smaller bounces and then registers Collect with CollectManager. Collect
 * moves it to BallManager.ShotPos under an event-count lock. EndMoveCenter adds the "get count"
 * value to _item, shows a label and moves the object out of view; Reset removes the registration
 * and the lock so the object can be reused.
 */
using UnityEngine;

public class GetCoinObject : FieldObject 
{	
	public		Vector3						_weight;

	/// <summary>
	/// Minimum and maximum seconds for each bounce; each duration is picked at random between them.
	/// </summary>
	public		float[]						_moveTimeSeconds = new float[]{ 1.0f, 1.0f };
	public		float						_pullPower		= 500f;
	public		float						_rangeLeft		= -400f;
	public		float						_rangeRight		= 400f;	
	public		eItem						_item			= eItem.coin;
	public		string						_strObjectDropSound = "coindrop";
	public		string						_strObjectGetSound = "item_coin";
	/// <summary>
	/// Name of the count component created in Init; ComponentCoin writes each coin's value into it.
	/// </summary>
	public		string						_strObjectComponetName = "get count";
	public		float						_moveLengthPerSec = 100f;
	
	//----------------------------------------------------------------
	public override void Init()
	{
		base.Init();
		
		// Created after base.Init, so it is not one of the ObjectInfo attributes.
		CreateObjectComponent( _strObjectComponetName );
	}
	
	//----------------------------------------------------------------
	public override void Reset()
	{
		base.Reset();
		enabled = true;
		
		// Removes any Collect handler left from earlier use, so a reused object is not collected
		// twice.
		BaseInstance<CollectManager>.Instance.RemoveFunc( Collect );		
		BaseInstance<EventCountManager>.Instance.RemoveLock( this );		
		
		ObjectMove objMove = GetComponent<ObjectMove>();		
		objMove.Reset();
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void OnAction()
	{
		UtilNGUIRenderQueue rq = GetComponent<UtilNGUIRenderQueue>();
		rq.UpdateRenderQueue( 0 );
		
		// 위치를 플레이어의 default할 쪽으로 잡고, 자리를 복귀 시킨다.
		BaseInstance<SoundManager>.Instance.PlayEffectSound( _strObjectDropSound, 1.0f );
		
		Vector3 target = BaseInstance<BallManager>.Instance.ShotPos;
		target.x = Random.Range( _rangeLeft, _rangeRight );
		// Casts toward a random x at the shot height, on layer 3 only, and uses the first hit
		// tagged floor. If there is no such hit, no move starts and the coin is never made
		// collectable.
		RaycastHit[] hits = BlickRaycast.SphereCastAll( transform.position, 1f, ( target - transform.position ).normalized, 2000f, 1 << 3 );
		foreach ( var temp in hits )
		{
			if ( "floor" == temp.collider.tag )
			{
				// The weight is the vertical gap to the floor, varied by up to ±10%, and sets the
				// arc height.
				_weight = transform.position - temp.point;
				_weight.x = 0;
				_weight.z = 0;
				_weight += _weight * Random.Range( -0.1f, 0.1f ); // 변동폭
				
				ObjectMove objMove = GetComponent<ObjectMove>();
				objMove.BezierMove( transform.position, temp.point, _weight, Random.Range( _moveTimeSeconds[0], _moveTimeSeconds[1] ), 
					MoveEnd, this );
				objMove.IsLocal = false;
				break;
			}
		}
		
		// (없어도되지만) 오브젝트를 꺼낼 시 꼬리가 늘어지지 않도록 하기 위해서 Clear한다. 
		TrailRenderer tail = GetComponentInChildren<TrailRenderer>();
		if ( null != tail )
		{
			tail.transform.position = transform.position;
			tail.Clear();
		}
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void OnMoveDown()
	{
	}
	
	//-------------------------------------------------------------------------------------------------
	public void MoveEnd( object o )
	{
		// Each bounce keeps a tenth of the height: 800 becomes 80 (another bounce), then 8, which
		// is below 50, so the coin registers for collection.
		_weight *= 0.1f;
			
		if ( 50f <= _weight.magnitude )
		{
			ObjectMove objMove = GetComponent<ObjectMove>();
			objMove.BezierMove( transform.position, transform.position, _weight, Random.Range( _moveTimeSeconds[0], _moveTimeSeconds[1] ), MoveEnd, this );
			objMove.IsLocal = false;
		}
		else
		{
			BaseInstance<CollectManager>.Instance.CollectFunc += Collect;
		}
	}
	
	//-------------------------------------------------------------------------------------------------
	public void Collect()
	{	
		BaseInstance<SoundManager>.Instance.PlayEffectSound( _strObjectGetSound, 1.0f );
		GoTarget( transform.position );
	}
	
	//-------------------------------------------------------------------------------------------------
	protected void GoTarget( Vector3 targetPos )
	{		
		BaseInstance<EventCountManager>.Instance.Lock( this );
		
		ObjectMove objMove = GetComponent<ObjectMove>();
		// Travel time is distance divided by speed: 300 units at 100 per second takes 3 seconds.
		float fTime = ( BaseInstance<BallManager>.Instance.ShotPos - targetPos ).magnitude / _moveLengthPerSec;
		objMove.Move( targetPos, BaseInstance<BallManager>.Instance.ShotPos, fTime, EndMoveCenter, this );
		objMove.IsLocal = false;
		
		enabled = false;
	}

	//-------------------------------------------------------------------------------------------------
	public virtual void EndMoveCenter( object o )
	{			
		BaseInstance<EventCountManager>.Instance.RemoveLock( this );
		
		// 코인 레벨 추가 
		int prevItemValue = MonoSingleton<ItemManager>.Instance.ItemCount( _item );
		int coinCount = GetObjectCount();
		// Adds to the existing count rather than replacing it.
		MonoSingleton<ItemManager>.Instance.SetItem( _item, prevItemValue + GetObjectCount(), false );
			
		// 코인이 사라지게 된다.
		BaseInstance<StageObjectManager>.Instance.AddObject( gameObject );
	
		// 코인 갯수 출력 
		Vector3 pos = transform.position;
		// The label appears at the player character's label anchor when a character is loaded,
		// otherwise at the coin.
		if ( null != BaseInstance<PlayerCharacter>.Instance.Char )
		{
			pos = BaseInstance<PlayerCharacter>.Instance.Char._parentShowStateLabel.position;
		}
		ShowStateLabel.Show( pos, "coin", coinCount );

		// 맵에서 안보이게 하기
		Vector3 temp = transform.position;
		// Shifted far along x so the object is out of view.
		temp.x = -100000f;
		transform.position = temp;
	}	
	
	
	//-------------------------------------------------------------------------------------------------
	public int GetObjectCount()
	{
		return GetAttributeValue<int>( _strObjectComponetName );
	}
	
}
