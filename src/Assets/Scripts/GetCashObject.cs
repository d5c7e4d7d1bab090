/*
 * Works like GetCoinObject when it reaches the collection point, but passes true to SetItem and
 * AddObject and shows a "cash" label.
 */
using UnityEngine;

public class GetCashObject : GetCoinObject 
{	
	public override void EndMoveCenter( object o )
	{			
		BaseInstance<EventCountManager>.Instance.RemoveLock( this );
		
		// 코인 레벨 추가 
		int prevItemValue = MonoSingleton<ItemManager>.Instance.ItemCount( _item );
		int coinCount = GetObjectCount();
		// The count is added to the stored total rather than replacing it: 20 held plus 5 gives
		// 25.
		MonoSingleton<ItemManager>.Instance.SetItem( _item, prevItemValue + GetObjectCount(), true );
			
		// 코인이 사라지게 된다.
		BaseInstance<StageObjectManager>.Instance.AddObject( gameObject, true );
	
		// 코인 갯수 출력 
		Vector3 pos = transform.position;
		if ( null != BaseInstance<PlayerCharacter>.Instance.Char )
		{
			pos = BaseInstance<PlayerCharacter>.Instance.Char._parentShowStateLabel.position;
		}
		ShowStateLabel.Show( pos, "cash", coinCount );

		// 맵에서 안보이게 하기
		Vector3 temp = transform.position;
		temp.x = -100000f;
		transform.position = temp;
	}	
}
