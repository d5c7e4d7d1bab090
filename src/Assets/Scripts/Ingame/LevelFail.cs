/*
 * Handles entry into the level-fail step: it plays a sound, holds an event-count lock for a wait
 * time from the levelfail data, and advances StepManager to StepLevelFail. OnUpdate counts the
 * wait down each frame and releases the lock when it runs out. IsEnableNext reports whether that
 * time has passed.
 */
using UnityEngine;

public class LevelFail : BaseInstance<LevelFail> 
{
	protected		XmlBaseDoc			_xml;
	/// <summary>
	/// A value of -1 means no wait is pending, and IsEnableNext is already true in that state.
	/// </summary>
	protected		float				_remainTime = -1f;
	
	
	//-------------------------------------------------------------------------------------------------
	public override void Reset()
	{		
		_remainTime = -1f;
		BaseInstance<EventCountManager>.Instance.RemoveLock( this );
	}

	//-------------------------------------------------------------------------------------------------
	public override void OnEnter()
	{
		// 플레이 사운드
		PlaySound playSound = GetComponent<PlaySound>();
		if ( null != playSound )
		{
			playSound.OnPlaySound();
		}

		// Game Lock
		BaseInstance<EventCountManager>.Instance.Lock( this );
		
		// Lock 관련 
		_remainTime = GetWaitTime();
		// A wait of zero or less releases the lock at once, so the step does not block.
		if ( 0f >= _remainTime )
		{
			BaseInstance<EventCountManager>.Instance.RemoveLock( this );
		}

		// Step 진행 
		BaseInstance<StepManager>.Instance.OnNextStep( "StepLevelFail" );
	}
	
	//-------------------------------------------------------------------------------------------------
	public override void OnUpdate()
	{
		// Lock 관련 
		if ( 0f < _remainTime )
		{
			_remainTime -= Time.deltaTime;
			if ( 0f >= _remainTime )
			{
				BaseInstance<EventCountManager>.Instance.RemoveLock( this );
			}
		}
	}	
	
	//-------------------------------------------------------------------------------------------------
	protected float GetWaitTime()
	{
		if ( null == _xml )
		{
			_xml = new XmlBaseDoc();
			
			// Loaded on first use and reused on later calls.
			_xml.LoadXml( "Datas/Xml/Script/Result/xml_levelfail" );
		}

		return _xml.GetFloat( "wait_time", Static._data );
	}		
	
	//-------------------------------------------------------------------------------------------------
	public bool IsEnableNext()
	{
		return ( 0f >= _remainTime ) ? true : false;
	}
}
