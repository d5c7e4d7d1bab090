/*
 * Tracks a countdown to a UTC moment and turns it into remaining seconds, display strings or a
 * count of elapsed fixed-length periods. The instance methods share the targetDT field: TargetTime
 * or StartTime set it, SetNextTime moves it forward, and GetRemainTime, GetRemainTimeStringA and
 * GetElapsedCount compare it with DateTime.UtcNow. The static overloads do the same arithmetic on
 * a raw tick count, so stored times can be checked without an instance. GetSaveTime prefers a tick
 * count stored as a string in PlayerPrefs under _keyName.
 */
using UnityEngine;

public class SetTimer : MonoBehaviour
{
	/// <summary>
	/// UTC moment the countdown ends. Until it is set it holds DateTime's default, which always
	/// counts as already passed.
	/// </summary>
	protected System.DateTime targetDT;
	public System.DateTime TargetDT { get { return targetDT; } set { targetDT = value; } }
	public string _keyName = "NextTime";

    protected virtual void Awake()
    {
    }

	//	targetTime까지 남은 초를 구해서 StartTime으로 넘김
	public void TargetTime( long targetTime )
	{
        // The ticks are compared with UtcNow, so they must be UTC ticks. A target that is now or
        // already past gives 0 seconds, which makes targetDT the current moment; fractions of a
        // second are dropped.
        System.DateTime dt = new System.DateTime(targetTime);
        int second = 0;
        if (dt > System.DateTime.UtcNow)
        {
            second = (int)(dt - System.DateTime.UtcNow).TotalSeconds;
        }
        StartTime(second);
	}

	public void StartTime(int seconds)
    {
        targetDT = System.DateTime.UtcNow.AddSeconds(seconds);
	}

	public int GetRemainTime()
	{
		if( targetDT >= System.DateTime.UtcNow )
		{
			// Adding 1 rounds up, so the display never reads zero before the target: 59.4 seconds
			// left returns 60, shown as "01:00".
			return (int)(( targetDT - System.DateTime.UtcNow ).TotalSeconds) + 1;
		}
		return 0;
	}
    public virtual string GetRemainTimeStringA()
    {
        string result = "00:00";
        int totalSec = GetRemainTime();
        if (0 < totalSec)
        {
            // For example, 125 seconds gives "02:05". Minutes are not wrapped into hours, so 3700
            // seconds gives "61:40".
            int min = totalSec / 60;
            totalSec %= 60;
            result = string.Format("{0:00}:{1:00}", min, totalSec);
        }
        return result;
    }

	public int GetElapsedCount(int seconds)
	{
		int result = 0;
		if( System.DateTime.UtcNow >= targetDT )
		{
			int elapsedTotalSec = (int)((System.DateTime.UtcNow - targetDT).TotalSeconds);
			// The period ending at targetDT counts as the first one. At targetDT itself the result
			// is 1; with seconds = 60 and 130 seconds past, 130/60+1 = 3. seconds must not be
			// zero, or the division throws DivideByZeroException.
			result = elapsedTotalSec / seconds + 1;
			if( 0 > result )	result = 0;
		}
		return result;
	}

	public void SetNextTime(int seconds)
	{
		// Adds to the previous target, not to now, so consecutive periods stay aligned with the
		// original schedule even when this is called late.
		targetDT = targetDT.AddSeconds(seconds);
	}

	public void SaveTime()
	{
	}

	public System.DateTime GetSaveTime()
	{
		System.DateTime result;
		if( PlayerPrefs.HasKey( _keyName ) )
		{	//재접속했을 때 저장된 시간을 꺼냄
			// The stored string must parse as a long, otherwise long.Parse throws. Without the
			// key, the in-memory target is returned instead.
			long targetTime = long.Parse( PlayerPrefs.GetString( _keyName ) );
			result = new System.DateTime(targetTime);
		}
		else
		{
			result = targetDT;
		}
		return result;
	}

	static public int GetElapsedCount( long targetTime, int timeLength )
	{
		int result = 0;
        long now = System.DateTime.UtcNow.Ticks;
		if (now >= targetTime)
		{
            // Same counting as the instance overload, applied to a stored tick value: the period
            // ending at targetTime is counted as 1.
            int elapsedTotalSec = (int)((System.DateTime.UtcNow - new System.DateTime(targetTime)).TotalSeconds);
			result = elapsedTotalSec / timeLength + 1;
			if( 0 > result ) result = 0;
		}
		return result;
	}
    // 회복까지 남은 초 구하기
    static public int GetElapsedAfter(long targetTime, int timeLength)
    {
        int elapsedTotalSec = (int)((System.DateTime.UtcNow - new System.DateTime(targetTime)).TotalSeconds);
        int ret = 0;
        if (0 < elapsedTotalSec)
        {
            // Seconds until the next period boundary. With timeLength 300 and 420 seconds elapsed,
            // 300 - 120 = 180. Exactly on a boundary returns the full timeLength, and a target not
            // yet passed returns 0.
            ret = timeLength - (elapsedTotalSec % timeLength);
        }
        return ret;
    }
	//남은 시간(초) return
	static public int GetRemainTime( long targetTime )
	{
		int result = 0;
        long now = System.DateTime.UtcNow.Ticks;
        if (targetTime > now)
        {
            System.DateTime dt = new System.DateTime(targetTime);
            System.DateTime now2 = System.DateTime.UtcNow;
            // Rechecks against a fresh UtcNow so the subtraction cannot go negative. Unlike the
            // instance GetRemainTime, the result is truncated, not rounded up.
            if (dt > now2)
            {
                result = (int)((dt - now2).TotalSeconds);
            }
        }
		return result;
	}

	static public string GetRemainTimeString( long targetTime )
	{
		return GetRemainTimeString( System.DateTime.UtcNow, targetTime );
	}

	static public string GetRemainTimeString( System.DateTime now, long targetTime )
	{
		int iTime = 0;
        System.DateTime dtTime = new System.DateTime(targetTime);
		if (dtTime > now)
        {
			iTime = (int)((dtTime - now).TotalSeconds);
		}
		System.String result = "00:00";
		if( 0 < iTime )
		{
			// One hour or more gives "HH:MM" with seconds dropped (3725 gives "01:02"), under an
			// hour gives "MM:SS" (125 gives "02:05"), and under a minute gives "Ns" (42 gives
			// "42s"). Hours and minutes share the same format, so the string alone does not tell
			// them apart.
			int hour = iTime / 3600;
			int min = ( iTime - hour * 3600 ) / 60;
			iTime %= 60;

            if (0 < hour)
            {
                result = string.Format("{0:00}:{1:00}", hour, min);
            }
            else if (0 < min)
            {
                result = string.Format("{0:00}:{1:00}", min, iTime);
            }
            else
            {
                result = string.Format("{0}s", iTime);
            }
		}

		return result;
	}
}
