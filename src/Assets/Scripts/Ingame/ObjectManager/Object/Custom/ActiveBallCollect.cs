/*
 * Click handler that recalls balls early, at most once per volley and only during play.
 * BallManager.ShotStart clears IsCollected again.
 */
using UnityEngine;

public class ActiveBallCollect : BaseInstance<ActiveBallCollect>
{
	protected bool _isCollected;

	public bool IsCollected
	{
		get { return _isCollected; }
		set { _isCollected = value; }
	}

	private void OnClick()
	{
		if(_isCollected == true)
			return;

		if(MonoSingleton<GameInfo>.Instance._progress != eStageProgress.play)
			return;

		_isCollected = true;

		MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy = 0;
		BaseInstance<BallManager>.Instance.BallCollect();
	}
}
