/*
 * Plays background music and one-shot effect sounds by key. The key-to-asset-path table is read
 * from the "Sound" XML only while it is empty. Clips are loaded through ResourceLoader on first
 * request and cached in _audioClips. Effect calls are filtered through _playList, which Update
 * empties every frame, so repeat calls for one key are dropped until the next clear. Clear drops
 * the cached clips on destroy but keeps the path table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundManager : BaseManager<SoundManager>
{
    protected Dictionary<string, AudioClip> _audioClips = new Dictionary<string, AudioClip>();
    protected Dictionary<string, string> _audioClipPath = new Dictionary<string, string>();

    /// <summary>
    /// Keys already played since the last Update. A second PlayEffectSound or
    /// InstancePlayEffectSound for the same key is dropped until the list is cleared.
    /// </summary>
    protected List<string> _playList = new List<string>();

    void Start()
    {
        LoadXml();
    }
    void Update()
    {
        // The list is emptied every frame, so a key blocked earlier can play again in the next
        // frame.
        _playList.Clear();
    }
    protected override void OnDestroy()
    {
        Clear();

        InstanceAvatar.Remove<SoundManager>();
    }

    public void PlayBGM(string path, Static.functionParam1 callback)
    {
        LoadXml();

        // The callback overload is used so music starts whether the clip comes from the cache
        // (callback runs at once) or from a later load. Music plays and the caller's callback runs
        // only when the delivered object is a non-null AudioClip.
        GetClip(path, 
        delegate(object get) {

            AudioClip audio = get as AudioClip;
            if (audio != null)
            {
                BGMMain mgr = InstanceAvatar.Get<BGMMain>();
                mgr.Play(audio);

                if (callback != null)
                    callback.Invoke(audio);
            }
        });
    }
    public void PlayEffectSound(string path, float volume = 1f)
    {
        LoadXml();

        if (string.IsNullOrEmpty(path))
            return;

        if (_playList.Contains(path))
            return;

        _playList.Add(path);
        
        AudioClip clip = GetClip(path);
        if (clip != null)
        {
            NGUITools.PlaySound(clip, volume);
        }
    }
    public void InstancePlayEffectSound(string path, float volume = 1f)
    {
        LoadXml();

        if (string.IsNullOrEmpty(path))
            return;

        if (_playList.Contains(path))
            return;

        _playList.Add(path);
        
        AudioClip clip = GetClip(path);
        if (clip != null)
        {
            NGUITools.PlaySound(clip, volume);
        }
    }
    protected void AddClip(string key, AudioClip clip)
    {
        if (!_audioClips.ContainsKey(key))
            _audioClips.Add(key, clip);
    }
    /// <summary>
    /// Lookup order is the cache, then the path table, then a load from ResourceLoader. An unknown
    /// key or a failed load returns null, and null is not cached, so a later call tries the load
    /// again.
    /// </summary>
    public AudioClip GetClip(string key)
    {
        if (_audioClipPath.Count == 0)
            LoadXml();

        AudioClip clip = (_audioClips.ContainsKey(key)) ? _audioClips[key] : null;
        if (clip == null)
        {
            string path = (_audioClipPath.ContainsKey(key)) ? _audioClipPath[key] : string.Empty;
            if (!string.IsNullOrEmpty(path))
            {
                clip = ResourceLoader.Instance.GetAsset<AudioClip>(path);
                if (clip != null)
                {
                    AddClip(key, clip);
                }
            }
        }
        return clip;
    }
    public AudioClip GetClip(string key, Static.functionParam1 callback)
    {
        if (_audioClipPath.Count == 0)
            LoadXml();

        AudioClip clip = (_audioClips.ContainsKey(key)) ? _audioClips[key] : null;
        if (clip == null)
        {
            string path = (_audioClipPath.ContainsKey(key)) ? _audioClipPath[key] : string.Empty;
            if (!string.IsNullOrEmpty(path))
            {
                // The clip may come from the return value, from the delegate, or from both. Both
                // paths call AddClip, which ignores a key that is already cached.
                clip = ResourceLoader.Instance.GetAsset<AudioClip>(path,
                delegate(System.Object get) {
                    clip = get as AudioClip;
                    AddClip(key, clip);

                    if (callback != null)
                        callback(clip);
                });
                if (clip != null)
                {
                    AddClip(key, clip);
                }
            }
        }
        else if (callback != null)
        {
            callback(clip);
        }
        return clip;
    }
    protected void Clear()
    {
        _audioClips.Clear();
    }
    /// <summary>
    /// Each XML ID maps to its Static._data string. If an ID appears twice, the first one is kept.
    /// </summary>
    protected void LoadXml()
    {
        if (_audioClipPath.Count == 0)
        {
            XmlBaseDoc xml = XmlManager.Instance.GetXml("Sound");

            foreach(string value in xml.GetIDString())
            {
                if (!_audioClipPath.ContainsKey(value))
                    _audioClipPath.Add(value, xml.GetString(value, Static._data));
            }
        }
    }
}
