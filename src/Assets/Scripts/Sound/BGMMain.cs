/*
 * Main-scene music player. It finds or adds an AudioSource and makes it loop. It then either
 * assigns the inspector clip or asks SoundManager to play the configured path. It removes itself
 * from InstanceAvatar when destroyed.
 */
using UnityEngine;

public class BGMMain : BGM<BGMMain>
{
	// Use this for initialization
	void Start ()
    {
        Init();
	}

    protected override void OnDestroy()
    {
        InstanceAvatar.Remove<BGMMain>();
    }

    public override void Init()
    {
        if (null == _audioSource)
            _audioSource = GetComponent<AudioSource>();

        if (null == _audioSource)
            _audioSource = gameObject.AddComponent<AudioSource>();

        _audioSource.loop = true;

        if (null == _bgmClip)
        {
            if (!string.IsNullOrEmpty(_bgmPath))
            {
                BaseInstance<SoundManager>.Instance.PlayBGM(_bgmPath, null);
            }
        }
        else
        {
            _audioSource.clip = _bgmClip;
        }
    }
}
