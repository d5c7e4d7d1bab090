// Stand-in for NGUI's NGUITools and NGUIMath (NGUI is not available here).
using UnityEngine;

public static class NGUITools
{
    static AudioSource mSource;

    // As NGUI, the effect-sound volume is kept in PlayerPrefs "Sound".
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    // Plays the clip once on NGUI's own audio source, scaled by soundVolume; nothing plays when that is (near) 0.
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f)
        {
            return null;
        }
        if (mSource == null)
        {
            GameObject go = new GameObject("NGUI Sound");
            Object.DontDestroyOnLoad(go);
            mSource = go.AddComponent<AudioSource>();
        }
        mSource.PlayOneShot(clip, volume);
        return mSource;
    }

    // The component on the object itself or on the nearest parent that has one.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}

public static class NGUIMath
{
    // The angle in -180..180 degrees.
    public static float WrapAngle(float angle)
    {
        while (angle > 180f)
        {
            angle -= 360f;
        }
        while (angle < -180f)
        {
            angle += 360f;
        }
        return angle;
    }
}
