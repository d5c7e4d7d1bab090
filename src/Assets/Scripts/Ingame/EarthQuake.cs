/*
 * Plays a shake animation on request. OnActive only raises a flag, and the next Update clears it
 * and restarts the clip, so several requests in one frame play it once.
 */
using UnityEngine;

public class EarthQuake : BaseInstance<EarthQuake> 
{
	public		string			_aniName = "stage_shake";
	protected	Animation		_ani;

	//-------------------------------------------------------------------------------------------------
	public bool					IsEarthQuake	{ get; set; }
	
	
	//-------------------------------------------------------------------------------------------------
	protected override void Awake ()
	{
		base.Awake();
		IsEarthQuake = false;
	}

	//-------------------------------------------------------------------------------------------------
	void Start()
	{
		_ani = GetComponent<Animation>();
	}

	//-------------------------------------------------------------------------------------------------
	void Update()
	{
		if ( IsEarthQuake )
		{
			IsEarthQuake = false;
			// Re-enables the Animation component each time before restarting the clip from the
			// start.
			_ani.enabled = true;
			_ani.Stop();
			_ani.Play( _aniName );
		}
	}

	//-------------------------------------------------------------------------------------------------
	public void OnActive()
	{
		IsEarthQuake = true;
	}

}
