/*
 * A board object built from attribute components named in the ObjectInfo data, kept in a
 * dictionary keyed by attribute name and reached through GetAttribute. Damage lowers the hp
 * component and calls OnAction when hp drops below 1; subclasses override OnAction to drop items
 * or disappear. OnMoveDown lowers the object one block while holding an event-count lock.
 * MoveDownComplete counts rows, warns one row before the limit, and ends the stage at the limit
 * for gamefail objects. The score, coin, cash and chain helpers read components and update the
 * shared GameInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldObject : BaseMonoObject 
{	
	/// <summary>
	/// _pt.y counts the rows this object has moved down; Init zeroes it and MoveDownComplete
	/// compares it with FieldObjectMoveCount.
	/// </summary>
	public		Point						_pt;
	public		Transform					_sliderParent;
	public 		UILabel						_uiLabelHealth;
	public		Transform					_goEffectNode;
	public		Animation					_ani;
	public		string						_startAniName = "idle";
	
	protected		int						_size = 1;
	/// <summary>
	/// Keys are the component's Attribute.ToString(), or the name given to CreateObjectComponent;
	/// adding a key twice makes Dictionary.Add throw.
	/// </summary>
	protected Dictionary<string, ObjectComponent> _attributes = new Dictionary<string, ObjectComponent>();

	
	//-------------------------------------------------------------------------------------------------
	public	int							Size { get { return _size; } set { _size = value; } }
	
	
	//-------------------------------------------------------------------------------------------------
	public override void Init()
	{
		XmlBaseDoc xml = Singleton<XmlManager>.Instance.GetXml( "ObjectInfo" );
		// The Attribute entry is a ';'-separated list of names, each matched against
		// eObjectAttribute values 1 to 6.
		string[] componentNames = xml.GetString( name, "Attribute" ).Split( ';' );
		foreach ( var componentName in componentNames )
		{			
			for ( int n = 1; n < 7; ++n )
			{
				if ( componentName == ((eObjectAttribute)n).ToString() )
				{
					Transform parent = transform;
					string assetPath = string.Empty;
					switch ( (eObjectAttribute)n )
					{
					case eObjectAttribute.hp:
						assetPath = "Datas/Prefabs/StageObjects/Components/Hp";
						// hp also gets a bare maxhp component, because ComponentHP.Reset writes
						// maxhp through the parent.
						ObjectComponent maxHp = CreateObjectComponent( eObjectAttribute.maxhp );
						break;
					case eObjectAttribute.coin:
						assetPath = "Datas/Prefabs/StageObjects/Components/Coin";
						break;
					case eObjectAttribute.cash:
						assetPath = "Datas/Prefabs/StageObjects/Components/Cash";
						break;
					case eObjectAttribute.slider:
						assetPath = "Datas/Prefabs/StageObjects/Components/Slider";
						if ( null != _sliderParent )
						{
							parent = _sliderParent;	
						}
						break;
					case eObjectAttribute.gamefail:
						assetPath = "Datas/Prefabs/StageObjects/Components/GameFail";
						break;
					default:
						break;
					}
															
					// 컴포넌트 생성 
					if ( string.IsNullOrEmpty( assetPath ) )
					{
						// Values with no prefab path load nothing; this continue moves on to the
						// next enum value.
						continue;
					}
					
					GameObject componentObj = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>( assetPath, true );
					Help.SetParent( componentObj.transform, parent, Help.eSetAttachType.RESTORE );
					
					// 컴포넌트 클래스 
					ObjectComponent comp = componentObj.GetComponent<ObjectComponent>();
					// The component is registered under its own Attribute, not the listed name.
					_attributes.Add( comp.Attribute.ToString(), comp );
					comp.Parent = this;
				}
			}
		}
		// Components are initialised only after all of them are registered, so ComponentHP can
		// find maxhp whatever the list order.
		foreach ( var temp in _attributes.Values )
		{
			temp.Init();
		}
		
		_pt.y = 0;
		
		OnChangeAnim( "idle" );
	}

	//-------------------------------------------------------------------------------------------------
	public override void Reset()
	{
		// Do not grab from the outside.			
		ObjectMove moveAction = GetComponent<ObjectMove>();
		// Stops any move in progress and drops this object's event-count lock, in case the reset
		// came mid-descent.
		moveAction.Stop();		
		
		// EventCount를 위한 lock. 
		BaseInstance<EventCountManager>.Instance.RemoveLock( this );
		
		// 단순 리셋.
		foreach ( var temp in _attributes.Values )
		{
			temp.Reset();
		}	
		
		UpdateLabel();
		
		OnChangeAnim( "idle" );
	}

	//-------------------------------------------------------------------------------------------------
	public ObjectComponent CreateObjectComponent( object compName )
	{		
		// 빈 컴포넌트 생성 
		GameObject temp = new GameObject();
		Help.SetParent( temp.transform, transform, Help.eSetAttachType.INIT );
		temp.name = compName.ToString();
		ObjectComponent comp = temp.AddComponent<ObjectComponent>();
		_attributes.Add( temp.name, comp );		
		return comp;
	}

	public bool hasAttribute( object att )
{
		return _attributes.ContainsKey( att.ToString() );
	}
	
	//-------------------------------------------------------------------------------------------------
	public ObjectComponent GetAttribute( object att )
	{
		return _attributes.ContainsKey( att.ToString() ) ? _attributes[ att.ToString() ] : null;
	}
	
	//-------------------------------------------------------------------------------------------------
	public void SetAttributeValue( object att, object o )
	{
		ObjectComponent comp = GetAttribute( att );
		if ( null != comp )
		{
			comp.Value( o );
		}
	}
	
	public T GetAttributeValue<T>( object att )
	{
		ObjectComponent comp = GetAttribute( att );
		if ( null != comp )
		{
			return comp.Value<T>();
		}
		
		return default(T);
	}
	
	
	//-------------------------------------------------------------------------------------------------
	public virtual int	Damage( float damage )
	{
		// Returns -1 and changes nothing when the object is inactive, has no hp component, or
		// already has under 1 hp.
		if ( false == gameObject.activeSelf )
			return -1;
		
		// 현재 HP를 알아온다. 
		ObjectComponent comp = GetAttribute( eObjectAttribute.hp );
		if ( null == comp )
			return -1;
		
		float hp = comp.Value<float>();		
		
		if ( 1f > hp )
			return -1;
		
		// 데미지 적용 
		hp -= damage;
		// Anything under 1 counts as destroyed: hp 10 hit for 9.5 leaves 0.5, which is clamped to
		// 0 and triggers OnAction.
		if ( 1f > hp )
		{
			// 체력이 0이면 아이템 드랍 후 리스폰 
			hp = 0.0f;
			
			// 드랍에 대한 처리 
			comp.Value( hp );		
			OnAction();
		}
		else
		{
			// 체력이 0이 아니면 단순 갯수만 체크 
			comp.Value( hp );
		}
		
		// 라벨 변화 
		UpdateLabel();	
		
		// Returns the remaining hp truncated to an int.
		return (int)hp;
	}
	
	//-------------------------------------------------------------------------------------------------
	public void UpdateLabel()
	{
		ObjectComponent comp = GetAttribute( eObjectAttribute.hp );
		if ( null == comp )
			return;
		
		// 아틀라스 사용할 Label은 nuValue()를 씌우자. 
		if ( null != _uiLabelHealth )
		{
			// The hp is truncated to an integer before it is wrapped in nuValue for the label.
			nuValue nuValue = new nuValue( ((int)comp.Value<float>()).ToString() );
			_uiLabelHealth.text = nuValue.ToString();
		}
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual void OnAction()
	{
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual void OnMoveDown()
	{
		// Lock		
		BaseInstance<EventCountManager>.Instance.Lock( this );
		
		// Move
		Vector3 startPos = transform.position;
		Vector3 endPos = startPos;
		// One step is exactly one block height from GameInfo, taking the BrickMoveSpeedTime
		// duration from the StringData data.
		endPos.y -= MonoSingleton<GameInfo>.Instance._blockSize.y;
		float fTime = Singleton<XmlManager>.Instance.GetXml("StringData").GetFloat( "BrickMoveSpeedTime", Static._data );
		ObjectMove moveAction = GetComponent<ObjectMove>();
		// The lock taken above is held until MoveDownComplete releases it.
		moveAction.Move( startPos, endPos, fTime, MoveDownComplete, this );
		moveAction.IsLocal = false;
	}
		
	//-------------------------------------------------------------------------------------------------		
	protected virtual void MoveDownComplete( object o )
	{		
		// 이동 갯수 체크 
		_pt.y ++;
		
		// Remove lock
		BaseInstance<EventCountManager>.Instance.RemoveLock( this );
		
		// 이동이 다 완료 되면?
		int moveCounter = Singleton<XmlManager>.Instance.GetXml( "StringData" ).GetInt( "FieldObjectMoveCount", Static._data );
		// With a move count of 8, the seventh completed step shows the warning and the eighth ends
		// the game for gamefail objects; any object that reaches the count is handed to
		// StageObjectManager.AddObject.
		if ( moveCounter <= _pt.y )
		{ 
			// The progress check lets LevelFail enter only once, even if several gamefail objects
			// reach the limit.
			if ( null != GetAttribute( eObjectAttribute.gamefail ) && MonoSingleton<GameInfo>.Instance._progress != eStageProgress.end )
			{
				MonoSingleton<GameInfo>.Instance._progress = eStageProgress.end;				
				BaseInstance<LevelFail>.Instance.OnEnter();
			}			
			
			BaseInstance<StageObjectManager>.Instance.AddObject( gameObject );
		}
		// 한 줄 남았다 ! 경고!
		else if ( 1 == moveCounter - _pt.y )
		{
			ObjectComponent comp = GetAttribute( eObjectAttribute.gamefail );
			if ( null != comp )
			{
				// The warning appears at the effect node if one is set, otherwise at the object
				// itself.
				comp.Action( ( null != _goEffectNode ) ? 
					_goEffectNode.position : transform.position );
			}
		}
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual void OnChangeAnim( string aniName )
	{
		// Clips missing from the Animation are ignored; otherwise playback restarts on the named
		// clip.
		if ( null != _ani && null != _ani[ aniName ] )
		{
			_ani.Stop();
			_ani.Play( aniName );
		}
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual void OnState( string stateName )
	{
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual void OnSound( string soundName )
	{		
		BaseInstance<SoundManager>.Instance.PlayEffectSound( soundName, 1.0f );	
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual void OnEffect( string effectName )
	{
		// With an effect node, the effect is created under it; otherwise it is placed under TopUI
		// at the object's world position.
		if ( null != _goEffectNode )
		{
			Effect effect = BaseInstance<EffectManager>.Instance.Create( effectName, _goEffectNode );
		}
		else
		{
			OnEffectWorld( effectName );
		}
	}
	
	//-------------------------------------------------------------------------------------------------
	public virtual void OnEffectWorld( string effectName )
	{
		Effect effect = BaseInstance<EffectManager>.Instance.Create( effectName, BaseInstance<TopUI>.Instance.transform );
		effect.transform.position = transform.position;
	}
		
	//-------------------------------------------------------------------------------------------------
	public void OnScore()
	{
		// 점수를 준다.
		ObjectComponent comp = GetAttribute( eObjectAttribute.maxhp );
		if ( null != comp )
		{	
			// 점수 = 체력 + ( 체력 * ( 1 < 콤보 ? ( 콤보 - 1 ) * 0.1f : 0 ) )
			float fScore = comp.Value<float>();
			// Example: maxhp 40 at ChainCrush 3 gives 40 + (long)(40 × 0.2) = 48. A chain of 0 or
			// 1 adds no bonus, and each part is truncated to long separately.
			long point = (long)fScore + (long)( fScore * ( 1L < MonoSingleton<GameInfo>.Instance.ChainCrush ? ( MonoSingleton<GameInfo>.Instance.ChainCrush - 1f ) * 0.1f : 0f ) );
			MonoSingleton<GameInfo>.Instance.PlayScore += point;
			
			// In a multiplayer game, the running total is serialised to JSON and sent to all
			// participants as bytes.
			if ( MonoSingleton<GameInfo>.Instance.IsMultiPlaying )
			{
				string strJson = JsonUtility.ToJson( new MultiGameMsg()
				{
					_msgName = "user exit room",
					_strJson = MonoSingleton<GameInfo>.Instance.PlayScore.ToString()
				} );
				
				MonoSingleton<MCGoogle>.Instance.SendMessageAll( Help.ConvertToByte( strJson ) );
			}
			
			// + 효과 !			
			if ( null != _goEffectNode )
			{
				ShowStateLabel.Show( _goEffectNode.position, "get point", "+" + point.ToString() );
			}
		}
	}
	
	//-------------------------------------------------------------------------------------------------
	public void OnCoin()
	{
		// Coins are spawned at this object's position through the component's Action; OnCash does
		// the same for cash.
		ObjectComponent comp = GetAttribute( eObjectAttribute.coin );
		if ( null != comp )
		{				
			comp.Action( transform.position );
		}			
	}

	// 확률로 cash
	public void OnCash()
	{
		ObjectComponent comp = GetAttribute( eObjectAttribute.cash );
		if ( null != comp )
		{				
			comp.Action( transform.position );
		}			
	}

	// 콤보
	public void OnChain()
	{
		MonoSingleton<GameInfo>.Instance.ChainCrush ++;
		MonoSingleton<GameInfo>.Instance.ChainKill ++;
		// The label appears only from the second consecutive kill. ChainKill is capped at the
		// "total" value from the ChainKill data, and the capped value also selects the label text.
		if ( 2 <= MonoSingleton<GameInfo>.Instance.ChainKill )
		{
			XmlBaseDoc xml = Singleton<XmlManager>.Instance.GetXml( "ChainKill" );
			int nMax = xml.GetInt( "total", Static._data );
			if ( nMax < MonoSingleton<GameInfo>.Instance.ChainKill )
			{
				// xml에서 정한 최대로 조정
				MonoSingleton<GameInfo>.Instance.ChainKill = nMax;
			}
			
			// 효과 
			if ( null != _goEffectNode )
			{		
				string strChainKill = xml.GetString( MonoSingleton<GameInfo>.Instance.ChainKill, Static._data );
				ShowStateLabel.ShowChainKill( _goEffectNode.position, strChainKill, MonoSingleton<GameInfo>.Instance.ChainKill );
			}
		}
	}

}
