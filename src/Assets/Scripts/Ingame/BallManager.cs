/*
 * Runs a volley of shots. ShotStart fires the first ball and locks EventCountManager; FixedUpdate
 * then fires the rest at _shotTime intervals until GameInfo.BallCount balls are out. Each landed
 * ball passes through CollectBall into _endBallList. Once every fired ball has landed, the shooter
 * character slides to the new shot position and the landed balls are sent back to it. CollectEnd
 * releases the lock when the last one is pooled, which lets CollectManager run. Reset restores the
 * positions that Init snapshotted.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BallManager : BaseManager<BallManager>
{
	/// <summary>
	/// Init stores the start values here as JSON, and Reset reads them back. The keys are dir,
	/// shotPos, shotCharacterPos and shotStartObjectPos.
	/// </summary>
	protected Dictionary<string, string> _orgDatas = new Dictionary<string, string>();
	protected bool _hadShot;
	/// <summary>
	/// _shotCount gates further firing. _realShotCount is the number actually fired, which
	/// ActEndBall compares with the landed count. _remainShotCount is the number still to fire.
	/// </summary>
	protected int _shotCount;
	protected int _realShotCount;
	protected int _remainShotCount;
	protected float _elapsedTime;

	protected string _strBallName = "ball";
	protected Vector3 _dir = Vector3.zero;
	protected Vector3 _shotPos = Vector3.zero;
	protected Vector3 _firstBallPos = Vector3.zero;

	public List<Ball> _endBallList = new List<Ball>();
	public List<Ball> _activeBallList = new List<Ball>();

	public GameObject _shotCharacter;
	public GameObject _shotStartObject;
	public float _shotTime = 0.05f;

	public int ShotCount
	{
		get { return _shotCount; }
	}

	public Vector3 ShotPos
	{
		get { return _shotPos; }
	}

	public Vector3 FirstBallPos
	{
		// Until a ball lands in this volley, this reports the current shot position instead.
		get { return 0 < _endBallList.Count ? _firstBallPos : ShotPos; }
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		// Iterates a copy so that balls can leave _activeBallList while they update.
		foreach(var ball in _activeBallList.ToArray())
		{
			ball.OnUpdate();
		}

		if(MonoSingleton<GameInfo>.Instance._progress != eStageProgress.play)
			return;

		if(_hadShot == true)
		{
			// Firing stops when the fired count reaches BallCount. BallCollect forces this by
			// setting _shotCount to BallCount.
			if(MonoSingleton<GameInfo>.Instance.BallCount <= _shotCount)
				return;

			_elapsedTime += Time.deltaTime;

			// Fires at most one ball per step and keeps the overshoot. With _shotTime 0.05 and a
			// 0.02 step, elapsed reaches 0.06, a ball fires, and 0.01 carries into the next
			// interval and into the ball's head start.
			if(_shotTime <= _elapsedTime)
			{
				_elapsedTime -= _shotTime;
				Shot(_elapsedTime);
			}
		}
	}

	/// <summary>
	/// Must run exactly once before any Reset, because Dictionary.Add throws on a key that is
	/// already present.
	/// </summary>
	public override void Init()
	{
		_shotPos = _shotStartObject.transform.position;

		_orgDatas.Add("dir", JsonUtility.ToJson(_dir));
		_orgDatas.Add("shotPos", JsonUtility.ToJson(_shotPos));
		_orgDatas.Add("shotCharacterPos", JsonUtility.ToJson(_shotCharacter.transform.position));
		_orgDatas.Add("shotStartObjectPos", JsonUtility.ToJson(_shotStartObject.transform.position));
	}

	public override void Reset()
	{
		// Drops this manager's lock so that a cut-short volley cannot leave CollectManager
		// waiting. It then restores Init's snapshot and pools every ball.
		BaseInstance<EventCountManager>.Instance.RemoveLock(this);

		_hadShot = false;
		_shotCount = 0;
		_elapsedTime = 0;

		_dir = JsonUtility.FromJson<Vector3>(_orgDatas["dir"]);
		_shotPos = JsonUtility.FromJson<Vector3>(_orgDatas["shotPos"]);
		_shotCharacter.transform.position = JsonUtility.FromJson<Vector3>(_orgDatas["shotCharacterPos"]);
		_shotStartObject.transform.position = JsonUtility.FromJson<Vector3>(_orgDatas["shotStartObjectPos"]);

		foreach(var ball in _endBallList.ToArray())
		{
			ball.Reset();
			MonoSingleton<MemoryPoolManager>.Instance.Release(_strBallName, ball.gameObject);
		}

		_endBallList.Clear();

		foreach(var ball in _activeBallList.ToArray())
		{
			ball.Reset();
			MonoSingleton<MemoryPoolManager>.Instance.Release(_strBallName, ball.gameObject);
		}

		_activeBallList.Clear();
	}

	public void ShotStart()
	{
		_hadShot = true;
		_shotCount = 0;
		_remainShotCount = MonoSingleton<GameInfo>.Instance.BallCount;
		_elapsedTime = 0;

		BaseInstance<ActiveBallCollect>.Instance.IsCollected = false;

		BaseInstance<SoundManager>.Instance.PlayEffectSound("pickaxthow");

		// The first ball leaves at once with no head start.
		Shot(0);

		// The lock is held until CollectEnd pools the last landed ball.
		BaseInstance<EventCountManager>.Instance.Lock(this);
	}

	public void Shot(float elapsedTime)
	{
		_shotCount++;
		_realShotCount = _shotCount;
		_remainShotCount--;

		Ball ball = CreateBall();
		ball.transform.position = _shotStartObject.transform.position;
		ball.transform.up = _shotStartObject.transform.up;
		ball.OnAct(true);
		ball.OnSprite(true);

		// Advances the ball by the time already past its slot, so the spacing stays even under the
		// fixed step.
		ball.Move(ball._speed * elapsedTime);

		MonoSingleton<GameInfo>.Instance.ElpasedTimeObjectDestroy = 0;
	}

	public Ball CreateBall()
	{
		// Reuses a pooled ball when one exists. Otherwise it uses the asset at the path listed for
		// "ball" in ObjectInfo.
		GameObject obj = MonoSingleton<MemoryPoolManager>.Instance.Get<GameObject>("ball");
		Ball ball = null;

		if(obj == null)
		{
			string type = "ball";

			XmlBaseDoc xml = Singleton<XmlManager>.Instance.GetXml("ObjectInfo");

			string path = xml.GetString(type, "Path");
			GameObject prefab = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(path);

			prefab.name = type;
			ball = prefab.GetComponent<Ball>();

			BaseInstance<StageObjectManager>.Instance.SetBallParent(prefab.transform);
		}
		else
		{
			ball = obj.GetComponent<Ball>();
			ball.Reset();
		}

		ball.gameObject.SetActive(true);

		AddActiveBall(ball);

		return ball;
	}

	public void AddActiveBall(Ball ball)
	{
		if(_activeBallList.Contains(ball) == false)
			_activeBallList.Add(ball);
	}

	public void RemoveActiveBall(Ball ball)
	{
		_activeBallList.Remove(ball);
	}

	public void SetDir()
	{
		// Aims along the drag vector, flattened into the XY plane. The tilt is then clamped to
		// ShotLineMaxDegree on either side, so with a maximum of 80 a wrapped angle of -95 becomes
		// -80.
		_shotStartObject.transform.up = (BaseInstance<ShotDrag>.Instance.ShotDragEnd - BaseInstance<ShotDrag>.Instance.ShotDragStart).normalized;

		Vector3 vec = _shotStartObject.transform.up;
		vec.z = 0;
		_shotStartObject.transform.up = vec;

		var xml = Singleton<XmlManager>.Instance.GetXml("StringData");
		float maxDeg = xml.GetFloat("ShotLineMaxDegree", "Data");

		float deg = NGUIMath.WrapAngle(_shotStartObject.transform.localEulerAngles.z);
		// sDeg is the sign of the angle. It lets the clamp compare the angle's magnitude and then
		// keep the original side.
		float sDeg = deg / Mathf.Abs(deg);

		if(maxDeg < deg * sDeg)
		{
			Vector3 euler = _shotStartObject.transform.localEulerAngles;
			euler.z = maxDeg * sDeg;
			_shotStartObject.transform.localEulerAngles = euler;
		}
	}

	public void CollectBall(Ball ball)
	{
		// Only the first ball to land in a volley decides where the next volley starts.
		if(_endBallList.Count == 0)
		{
			_firstBallPos = ball.transform.position;

			_shotPos.x = ball.transform.position.x;

			// Keeps the shot position half a ball away from the walls. With BallSize 1 and a left
			// wall hit at x = -3, x becomes -2.5.
			float len = MonoSingleton<GameInfo>.Instance.BallSize * 0.5f;

			if(BlickRaycast.Raycast(_shotPos, Vector3.left, len, (int)eLayerMask.Wall))
			{
				_shotPos.x = (BlickRaycast._castHit.point + (Vector3.right * len)).x;
			}

			if(BlickRaycast.Raycast(_shotPos, Vector3.right, len, (int)eLayerMask.Wall))
			{
				_shotPos.x = (BlickRaycast._castHit.point + (Vector3.left * len)).x;
			}
		}

		_endBallList.Add(ball);

		RemoveActiveBall(ball);

		ActEndBall(ball);
	}

	public void ActEndBall(Ball ball)
	{
		// The volley is complete when every fired ball has landed and none are left to fire. After
		// an early recall, BallCollect zeroes the remaining count so that the balls already out
		// are enough.
		if(_endBallList.Count == _realShotCount && _remainShotCount <= 0)
		{
			MoveToShotPos();
		}
	}

	public void BallReady()
	{
		// Clears the volley state and pools the landed balls, leaving the EventCountManager lock
		// untouched.
		_hadShot = false;
		_shotCount = 0;
		_realShotCount = _shotCount;

		foreach(var ball in _endBallList.ToArray())
		{
			ball.Reset();
			MonoSingleton<MemoryPoolManager>.Instance.Release(_strBallName, ball.gameObject);
		}

		_endBallList.Clear();
	}

	/// <summary>
	/// Early recall: active balls head for the centre, and raising _shotCount to BallCount stops
	/// further firing.
	/// </summary>
	public void BallCollect()
	{
		foreach(var ball in _activeBallList.ToArray())
		{
			ball.GoCenter();
		}

		_realShotCount = _shotCount;
		_remainShotCount = 0;
		_shotCount = MonoSingleton<GameInfo>.Instance.BallCount;
	}

	public void MoveToShotPos()
	{
		ObjectMove objMove = _shotCharacter.GetComponent<ObjectMove>();

		// Moves only horizontally, keeping the character's height, with duration argument 0.2.
		// EndMoveCharacter runs when the move ends.
		Vector3 target = _shotPos;
		target.y = _shotCharacter.transform.position.y;

		objMove.Move(_shotCharacter.transform.position, target, 0.2f, EndMoveCharacter, this);
		objMove.IsLocal = false;
	}

	public void CollectEnd(Ball ball)
	{
		_endBallList.Remove(ball);

		ball.Reset();
		MonoSingleton<MemoryPoolManager>.Instance.Release(_strBallName, ball.gameObject);

		// The lock is released only after the last landed ball has been removed and pooled.
		if(_endBallList.Count == 0)
		{
			BaseInstance<EventCountManager>.Instance.RemoveLock(this);
		}
	}

	/// <summary>
	/// Sends the landed balls back and enables CollectManager, which keeps waiting until CollectEnd
	/// frees the lock.
	/// </summary>
	protected void EndMoveCharacter(object o)
	{
		CollectStart();

		BaseInstance<CollectManager>.Instance.OnEnter();
	}

	protected void CollectStart()
	{
		foreach(var ball in _endBallList.ToArray())
		{
			ball.GoToCharacter();
		}
	}
}
