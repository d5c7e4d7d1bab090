/*
 * Pauses time while any requester holds a pause: Pause adds a distinct object and sets timeScale
 * to 0; Play removes it and restores 1 only when none remain.
 */
using System.Collections.Generic;

public class TimeScaling : MonoSingleton<TimeScaling> {
	List<object> _requesters = new List<object>();

	public static void Pause(object o)
	{
		if( !Instance._requesters.Contains(o) )
		{
			Instance._requesters.Add(o);
		}	
		if( Instance._requesters.Count > 0 )
		{
			UnityEngine.Time.timeScale = 0;
		}
	}

	public static void Play(object o)
	{
		Instance._requesters.Remove(o);
		if (Instance._requesters.Count == 0)
		{
			UnityEngine.Time.timeScale = 1;
		}
	}
}
