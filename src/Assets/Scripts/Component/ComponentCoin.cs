/*
 * Decides on each reset whether a stage object carries coins, by rolling against a per-object drop
 * rate from the stage level data, and stores the amount as its value. When actioned with a world
 * position, the amount is split into coin objects of fixed denominations. Each object spawns at
 * the owner's position, or at the given one if there is no owner, and is started with its own
 * count.
 */
using UnityEngine;

public class ComponentCoin : ObjectComponent
{
	/// <summary>
	/// Denominations that OnCoin tries from largest to smallest; the trailing 1 lets any positive
	/// remainder be used up.
	/// </summary>
	public static int[]	_coinSizes = new int [] { 10000, 1000, 100, 50, 20, 1 }; 
	
	//-------------------------------------------------------------------------------------------------
	public override eObjectAttribute	Attribute { get { return eObjectAttribute.coin; } }
	
	//-------------------------------------------------------------------------------------------------
	public override void Init()
	{
		Reset();
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void Reset()
	{
		int coin = 0;
		
		// 몬스터는 코인 드랍율이 적용된다.
		StageLevelManager.StageLevelInfo info = BaseInstance<StageLevelManager>.Instance.stageLvInfo;
		float fRate = info.GetFloat( Parent.name, "coin" );
		// The roll runs from 1 to 100 and is compared against the rate. A rate of 30 drops on
		// about 30% of resets, 100 or more always drops, and below 1 never drops.
		float fRandom = Random.Range( 1f, 100f );
		if ( fRandom <= fRate )
		{
			coin = info.GetInt( Parent.name, "coin_count" );
		}
		
		Value( coin );
	}
	
	//-------------------------------------------------------------------------------------------------
	public override int Action( object o )
	{
		int coin = Value<int>();
		if ( 0 < coin )
		{
			OnCoin( this, (Vector3)o, coin );
		}
		return coin;
	}
		
	//-------------------------------------------------------------------------------------------------
	public void CreateCoinObject( Vector3 wPos, int coin )
	{
		// 코인 오브젝트 생성 
		string objName = "getcoinobject" + ( 1 < coin ? coin.ToString() : string.Empty );
		GameObject coinObject = BaseInstance<StageObjectManager>.Instance.CreateObject( objName, BaseInstance<StageObjectManager>.Instance.transform );
		BaseInstance<StageObjectManager>.Instance.SetCoinObjParent( coinObject.transform );
		if ( null != Parent )
		{
			// 코인 오브젝트 위치 
			coinObject.transform.position = Parent.transform.position;
		}
		else
		{
			coinObject.transform.position = wPos;
		}

		// 오브젝트를 행동하게 한다. 
		FieldObject fieldObject = coinObject.GetComponent<FieldObject>();
		// This "get count" value is what GetCoinObject later adds to the item total, so it is set
		// before OnAction starts the drop.
		fieldObject.GetAttribute( "get count" ).Value( coin );
		fieldObject.OnAction();
	}
	
	public static void OnCoin( ComponentCoin comp, Vector3 wPos, int coin )
	{
		for ( int i = 0; _coinSizes.Length > i; ++i )
		{
			// 코인 몫 
			int n = coin / _coinSizes[i];
			
			// 코인의 나머지 
			coin -= _coinSizes[i] * n;
			// For example, 1273 gives one 1000, two 100, one 50, one 20 and three 1, so eight
			// objects are created.
			if ( 0 != n )
			{
				CreateCoin( comp, wPos, n, _coinSizes[i] );
			}
		}		
	}	
	
	public static void CreateCoin( ComponentCoin comp, Vector3 wPos, int count, int coin )
	{
		for ( int j = 0; count > j; j++ )
		{		
			// 코인 오브젝트 생성 
			comp.CreateCoinObject( wPos, coin );
		}
	}

}
