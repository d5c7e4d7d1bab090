/*
 * Owns the player character shown at the shot position. OnEnter destroys any current character,
 * looks up the asset for the chosen character index through the Character and AssetPath data, and
 * loads it. The load callback initialises the character, attaches it here and stops its
 * TalkToOneself. Char is null until that callback runs and after Reset, so callers such as
 * GetCoinObject check it.
 */
using UnityEngine;

public class PlayerCharacter : BaseInstance<PlayerCharacter> 
{
	protected	Character			_currCharacter;
	
	
	//-------------------------------------------------------------------------------------------------
	public Character		Char	{ get { return _currCharacter; } }
	
	
	//-------------------------------------------------------------------------------------------------
	public override void Reset()
	{
		ObjectMove moveAction = GetComponent<ObjectMove>();
		if ( null != moveAction )
		{
			moveAction.Reset();
		}
		// The holder sits at BallManager's shot position, the same point coins fly to.
		transform.position = BaseInstance<BallManager>.Instance.ShotPos;
		
		ReleaseCharacter();
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void OnEnter()
	{		
		ReleaseCharacter();
		
		// 캐릭터 생성
		int index = MonoSingleton<GameInfo>.Instance.gameData._playCharIndex;
		string assetName = Singleton<XmlManager>.Instance.GetXml( "Character" ).GetString( index, "AssetName" );
		string assetPath = Singleton<XmlManager>.Instance.GetXml( "AssetPath" ).GetString( assetName, Static._data );
		
		// 캐릭터 위치 
		Singleton<ResourceLoader>.Instance.GetAsset<GameObject>( assetPath, ( get ) =>
			{				
				// _currCharacter stays null until this callback assigns it, so OnState does
				// nothing before then.
				GameObject obj = (GameObject)get;
				
				// 캐릭터 초기화
				_currCharacter = obj.GetComponent<Character>();
				_currCharacter.Init();
				// Attach.
				Help.SetParent( obj.transform, transform, Help.eSetAttachType.RESTORE );
				
				// 잠시 움직임을 없앰 돌고 돌고 돌고 !
				TalkToOneself talk = obj.GetComponentInChildren<TalkToOneself>( true );
				talk.Stop();
				
				return;
			} );		
	}
	
	//-------------------------------------------------------------------------------------------------
	public void OnState( string stateName )
	{
		// 스킬발동하면 !
		if ( null != _currCharacter )
		{
			_currCharacter.OnState( stateName );
		}
	}

	//-------------------------------------------------------------------------------------------------
	protected void ReleaseCharacter()
	{
		if ( null != _currCharacter )
		{
			// Destroys the character's GameObject and clears the reference, so Char and OnState
			// see no character.
			Destroy( _currCharacter.gameObject );
			_currCharacter = null;
		}
	}
}
