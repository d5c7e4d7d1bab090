/*
 * Plays the effect sound named in _soundName when clicked.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
	public string _soundName;

	private void OnClick()
	{
		OnPlaySound();
	}

	public void OnPlaySound()
	{
		OnSound(_soundName);
	}

	public void OnSound(string soundName)
	{
		// Skips empty names, and calls made when no SoundManager exists.
		if (!string.IsNullOrEmpty(soundName) && BaseInstance<SoundManager>.Instance != null)
		{
			BaseInstance<SoundManager>.Instance.PlayEffectSound(soundName);
		}
	}
}
