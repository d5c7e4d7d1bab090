/*
 * Generic background music player. It gets a clip directly, by path through SoundManager, or from
 * the inspector, and swaps it into the AudioSource. Update fades the volume linearly toward the
 * level set by Volume. Play(bool) also respects the GamePrefManager BGM switch, pausing when
 * either that switch or the argument is off.
 */
using UnityEngine;

public class BGM<T> : BaseInstance<T>
{
    public string _bgmPath;
    public AudioClip _bgmClip;
    public float _maxVolume = 1.0f;

    public float _animationTime = 1.0f;

    public AudioSource _audioSource;
    public AudioClip _currBgm;
    protected float _currVolume = 1.0f;

    /// <summary>
    /// Starting equal to _animationTime means no fade runs until Volume is called.
    /// </summary>
    protected float _elapsedTime = 1.0f;

    protected float _startVolume = 1.0f;
    protected float _targetVolume = 1.0f;

    protected override void Awake()
    {
        InstanceAvatar.Add(this);
    }

    void Start()
    {
        if (_bgmClip != null)
        {
            _currBgm = _bgmClip;
            Play(Singleton<GamePrefManager>.Instance.OnOffBGM);
        }
        else
        {
            Play(_bgmPath);
        }
    }

    void Update()
    {
        if (_animationTime <= _elapsedTime) { return; }

        _elapsedTime += Time.deltaTime;

        if (_animationTime < _elapsedTime) { _elapsedTime = _animationTime; }

        // _targetVolume is a difference, not a level. Fading from 1.0 to 0.5 over 1 s gives 1.0 +
        // (-0.5 × 0.5) = 0.75 at 0.5 s. The result is capped at _maxVolume.
        _audioSource.volume = _startVolume + _targetVolume * (_elapsedTime / _animationTime);
        if (_maxVolume < _audioSource.volume) { _audioSource.volume = _maxVolume; }
    }

    protected virtual void OnDestroy() { }

    public void Play(bool onPlay)
    {
        if (_audioSource.clip != _currBgm)
        {
            _audioSource.Stop();
            _audioSource.clip = _currBgm;
        }

        if (onPlay && Singleton<GamePrefManager>.Instance.OnOffBGM)
        {
            _audioSource.Play();
            // Each successful play restarts a one-second fade to the last requested volume.
            Volume(_currVolume, 1.0f);
        }
        else
        {
            _audioSource.Pause();
        }
    }

    public void Play(AudioClip clip)
    {
        if (clip == null) { return; }

        // Clips are compared by name, so asking for the clip already playing does nothing.
        if (_currBgm != null && _currBgm.name == clip.name)
        {
            return;
        }
        _currBgm = clip;
        Play(true);
    }

    public void Play(string bgmPath)
    {
        if (!string.IsNullOrEmpty(bgmPath))
        {
            // SoundManager delivers the clip to PlayBGM, which passes it to Play(AudioClip).
            InstanceAvatar.Get<SoundManager>().GetClip(bgmPath, new Static.functionParam1(PlayBGM));
        }
    }

    protected void GetBGM(object o)
    {
        AudioClip clip = (AudioClip)o;

        if (clip != null)
        {
            _currBgm = clip;
        }
    }

    protected void PlayBGM(object o)
    {
        Play((AudioClip)o);
    }

    public void Volume(float volume, float animationTime = 1.0f)
    {
        _currVolume = volume;
        if (_maxVolume < _currVolume) { _currVolume = _maxVolume; }

        _animationTime = animationTime;

        _startVolume = _audioSource.volume;
        _targetVolume = _currVolume - _startVolume;
        _elapsedTime = 0.0f;
    }
}
