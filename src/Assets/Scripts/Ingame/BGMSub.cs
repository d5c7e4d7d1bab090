/*
 * Background music player for a secondary track. On Awake it sets the volume to its maximum and
 * makes sure a looping AudioSource exists.
 */
using UnityEngine;

public class BGMSub : BGM<BGMSub> 
{
	protected override void Awake()
	{
		base.Awake();

		Init();
	}

	protected override void OnDestroy()
	{
		InstanceAvatar.Remove<BGMSub>();
	}

	public override void Init()
	{
		_currVolume = _maxVolume;

		if(_audioSource == null)
			_audioSource = GetComponent<AudioSource>();

		if(_audioSource == null)
			_audioSource = gameObject.AddComponent<AudioSource>();

		_audioSource.loop = true;
	}
}
