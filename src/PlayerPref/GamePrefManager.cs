/*
 * Wraps PlayerPrefs for game settings and generic keys. The constructor loads four toggles and
 * copies the low-option toggle into GameInfo, and SavePlayerPref writes the toggles back. Toggles
 * are stored as bool.ToString strings. The typed getters return 0 or an empty string for missing
 * keys.
 */
using UnityEngine;

public class GamePrefManager : Singleton<GamePrefManager>
{
	protected readonly string _prefKeyOnOffEffectSound = "onoffeffectsound";
	protected readonly string _prefKeyOnOffBGM = "onoffbgm";
	protected readonly string _prefKeyOnOffPush = "onoffpush";
	protected readonly string _prefKeyOnOffEffect = "onoffeffect";
	public    readonly string _prefKeyReview = "hasPreview";

	public bool OnOffEffectSound
	{
		get;
		set;
	}

	public bool OnOffBGM
	{
		get;
		set;
	}

	public bool OnOffPush
	{
		get;
		set;
	}

	public bool OnLowOption
	{
		get;
		set;
	}

	public GamePrefManager()
	{
		OnLowOption = false;
		LoadPlayerPref();
	}

	/// <summary>
	/// Returns Singleton&lt;GamePrefManager&gt;.Instance. Building an instance loads the saved
	/// settings.
	/// </summary>
	public static GamePrefManager Create()
	{
		return Singleton<GamePrefManager>.Instance;
	}

	public void LoadPlayerPref()
	{
		// A stored toggle counts as on only if it equals "True". Missing keys default to on for
		// sound, BGM and push, and to off for the low option.
		OnOffEffectSound = (PlayerPrefs.HasKey(_prefKeyOnOffEffectSound)) ? PlayerPrefs.GetString(_prefKeyOnOffEffectSound) == true.ToString() : true;
		OnOffBGM = (PlayerPrefs.HasKey(_prefKeyOnOffBGM)) ? PlayerPrefs.GetString(_prefKeyOnOffBGM) == true.ToString() : true;
		OnOffPush = (PlayerPrefs.HasKey(_prefKeyOnOffPush)) ? PlayerPrefs.GetString(_prefKeyOnOffPush) == true.ToString() : true;
		OnLowOption = (PlayerPrefs.HasKey(_prefKeyOnOffEffect)) ? PlayerPrefs.GetString(_prefKeyOnOffEffect) == true.ToString() : false;

		// GameInfo.isLowOption is set only here, so SavePlayerPref alone does not update it.
		MonoSingleton<GameInfo>.Instance.isLowOption = OnLowOption;
	}

	public void SavePlayerPref()
	{
		PlayerPrefs.SetString(_prefKeyOnOffEffectSound, OnOffEffectSound.ToString());
		PlayerPrefs.SetString(_prefKeyOnOffBGM, OnOffBGM.ToString());
		PlayerPrefs.SetString(_prefKeyOnOffPush, OnOffPush.ToString());
		PlayerPrefs.SetString(_prefKeyOnOffEffect, OnLowOption.ToString());
	}

	public void SetKey(string key, int val)
	{
		PlayerPrefs.SetInt(key, val);
	}

	public void SetKey(string key, float val)
	{
		PlayerPrefs.SetFloat(key, val);
	}

	public void SetKey(string key, string val)
	{
		PlayerPrefs.SetString(key, val);
	}

	public int GetInt(string key)
	{
		int val = 0;

		// HasKey is checked first, so a missing key yields the default.
		if(PlayerPrefs.HasKey(key))
			val = PlayerPrefs.GetInt(key, val);

		return val;
	}

	public float GetFloat(string key)
	{
		float val = 0;

		if(PlayerPrefs.HasKey(key))
			val = PlayerPrefs.GetFloat(key, val);

		return val;
	}

	public string GetString(string key)
	{
		string val = string.Empty;

		if(PlayerPrefs.HasKey(key))
			val = PlayerPrefs.GetString(key, val);

		return val;
	}

	public void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public void SetPreview()
	{
		PlayerPrefs.SetInt(_prefKeyReview, 1);
	}

	/// <summary>
	/// Returns 1 once SetPreview has run, the stored value if the key exists, or 0 if it was never
	/// set.
	/// </summary>
	public int hasPreview()
	{
		int hasPreview = 0;

		if(PlayerPrefs.HasKey(_prefKeyReview))
		{
			hasPreview = PlayerPrefs.GetInt(_prefKeyReview);
		}

		return hasPreview;
	}
}
