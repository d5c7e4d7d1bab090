/*
 * Moves one pooled ball each frame and routes it back to the BallManager. OnUpdate advances it by
 * speed × BallSpeedRate × frame time. While _isCollision is true, Move bounces it off bricks,
 * walls and other colliders. After that, MoveToFloor only lets it fall until it meets the floor.
 * GoCenter, GoToCharacter and GetBall tween the ball with ObjectMove and finish in callbacks.
 * GetBall takes an EventCountManager lock that GetBallEnd or Reset releases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Ball : BaseMonoObject
{
	// 먹을 단계 0 : 안먹을 정상
	// 먹을 단계 1 : 완전히 들어옴
	protected int _getBall = 0;
	/// <summary>
	/// Set by GoCenter so that OnUpdate leaves all movement to the ObjectMove tween. Reset clears
	/// it.
	/// </summary>
	protected bool _isCollect = false;
	/// <summary>
	/// Selects the bouncing Move path. It is cleared on floor contact, by GoCenter and by
	/// GoToCharacter, and restored only by Reset.
	/// </summary>
	protected bool _isCollision = true;
	/// <summary>
	/// Holds boxed instance IDs of "Object" colliders already damaged. Each one is hit once until
	/// the list is cleared by a brick bounce, floor contact or OnAct.
	/// </summary>
	protected List<object> _collisioned = new List<object>();

	// 초 / unit
	public float _speed = 1.0f;

	/// <summary>
	/// Bounds of the random landing x that GetBall picks.
	/// </summary>
	public float _rangeLeft = -400f;
	public float _rangeRight = 400f;

	/// <summary>
	/// Returns the ball to its idle pooled state. The RemoveLock call releases a lock GetBall may
	/// still hold if its fall never completed.
	/// </summary>
	public override void Reset()
	{
		OnAct(false);
		OnSprite(false);

		BaseInstance<EventCountManager>.Instance.RemoveLock(this);
		GetComponent<ObjectMove>().enabled = false;
		gameObject.SetActive(false);
		_isCollision = true;
		_isCollect = false;
	}

	public override void OnUpdate()
	{
		if (_isCollect == true) return;

		if( _isCollision == true )
		{
			// Example: _speed 1000, rate 1.5 and deltaTime 0.02 give a step of 30 units.
			Move(_speed * MonoSingleton<GameInfo>.Instance.BallSpeedRate * Time.deltaTime);
		}
		else
		{
			MoveToFloor(_speed * MonoSingleton<GameInfo>.Instance.BallSpeedRate * Time.deltaTime);
		}
	}

	/// <summary>
	/// The first pass bounces against mask 256. Whatever distance it returns becomes the cast
	/// length for mask 512 colliders, which are only damaged and never deflect the ball.
	/// </summary>
	public void Move( float moveDist )
	{
		float leftDist = Move(moveDist, 256); // 브릭, 몬스터
		if( 0f < leftDist)
			MoveCollisionPass(leftDist, 512); // 말뚝
	}

	// dist 만큼 이동한다.
	// 뭔가 맞았다면 튕겨나온 방향으로 이동하고 이동한 거리를 반환한다.
	public float Move(float dist, int layer)
	{
		// A ball disabled by OnAct(false) stays still. The 0 it returns also skips the second
		// pass.
		if (enabled == false) return 0f;
		float ballRadius = MonoSingleton<GameInfo>.Instance.BallSize * 0.5f;
		BoxCollider col = GetComponent<BoxCollider>();
		// Sweeps a sphere of half BallSize along transform.up, which serves as the travel
		// direction. The result lands in the shared static BlickRaycast._castHit.
		if (Physics.SphereCast(new Ray(transform.position, transform.up), ballRadius, out BlickRaycast._castHit, dist, layer)) 
		{
			// 물체에 부딪힌 경우
			RaycastHit hit = BlickRaycast._castHit;
			Collider brickCol = BlickRaycast._castHit.collider;
			// Zeroing z keeps the bounce in the XY play plane.
			Vector3 moveDir = Vector3.Reflect(transform.up, BlickRaycast._castHit.normal);
			moveDir.z = 0f;
			switch (brickCol.tag)
			{
				case "brick":
					FieldObject brick = brickCol.gameObject.GetComponentInParent<FieldObject>();
					// A result of 0 or more, including a killing blow that returns 0, counts as a
					// hit. A negative result leaves the direction unchanged.
					if (brick.Damage(MonoSingleton<GameInfo>.Instance.totalBallDamage) >= 0)
					{
						if (false == MonoSingleton<GameInfo>.Instance.isLowOption)
						{
							Effect effect = BaseInstance<EffectManager>.Instance.Create("hit01",
								                BaseInstance<EffectManager>.Instance._goUIParent.transform);
							Vector3 hitPos = BlickRaycast._castHit.point + BlickRaycast._castHit.normal * ballRadius;
							effect.transform.position = BlickRaycast._castHit.point;
							effect.transform.up = -transform.up;
						}

						// A brick bounce lets earlier "Object" colliders be damaged again.
						_collisioned.Clear();
						transform.up = moveDir;
						// Probes one radius out from the contact along the normal. If something is
						// there, the ball is parked at that contact and stops for this frame.
						if (BlickRaycast.Raycast(BlickRaycast._castHit.point, BlickRaycast._castHit.normal,
							    ballRadius, layer) == true) {
							transform.position = BlickRaycast._castHit.point;
							return 0f;
						}
					}

					break;
				case "floor":
					// Rests the ball one radius above the floor, hands it to BallManager, switches
					// it to fall-only mode and disables it.
					transform.position = BlickRaycast._castHit.point +
					                     BlickRaycast._castHit.normal * ballRadius;
					BaseInstance<BallManager>.Instance.CollectBall(this);
					_isCollision = false;
					OnAct(false);
					_collisioned.Clear();
					return 0f;
				case "Object": // 필드 외부에 떠있는 보물상자
					// The ball passes through without bouncing. Example: dist 30 with contact at
					// 12 moves it 12 and returns 18 for the second pass.
					if (_collisioned.Contains(brickCol.GetInstanceID()) == false)
					{
						_collisioned.Add(brickCol.GetInstanceID());
						FieldObject obj = brickCol.gameObject.GetComponentInParent<FieldObject>();
						obj.Damage(MonoSingleton<GameInfo>.Instance.totalBallDamage);
						transform.position += transform.up * BlickRaycast._castHit.distance;
						return dist - BlickRaycast._castHit.distance;
					}

					break;
				case "wall":
					transform.up = moveDir;
					if (BaseInstance<SoundManager>.Instance != null)
					{
						BaseInstance<SoundManager>.Instance.PlayEffectSound("pickaxclash2", 1f);
					}
					Vector3 hitPos1 = BlickRaycast._castHit.point + BlickRaycast._castHit.normal * ballRadius;

					if (BlickRaycast.Raycast(BlickRaycast._castHit.point, BlickRaycast._castHit.normal,
						    ballRadius, layer) == true) {
						transform.position = BlickRaycast._castHit.point;
						return 0f;
					}

					break;
				// Any other tag only reflects the direction.
				default:
					transform.up = moveDir;
					break;
			}

			// For bounces that did not return early, the ball steps to the contact, loses the
			// travelled distance and recurses while more than 1 unit remains. Example: 30 with a
			// hit at 12 becomes Move(18). A remainder of 1 or less is returned without being
			// travelled.
			transform.position = hit.point + hit.normal * ballRadius;
			dist -= hit.distance;
			if (1f < dist)
			{
				return Move(dist, layer);
			}
		}
		else
		{
			transform.position += transform.up * dist;
		}

		return dist;
	}
    
	/// <summary>
	/// Only damages, never moves or reflects. Bricks are hit on every call; "Object" colliders are
	/// hit once per ID.
	/// </summary>
	public void MoveCollisionPass(float dist, int layer)
	{
		if (enabled == false) return;
		float ballRadius = MonoSingleton<GameInfo>.Instance.BallSize * 0.5f;
		if (Physics.SphereCast(new Ray(transform.position, transform.up), ballRadius, out BlickRaycast._castHit, dist, layer)) 
		{
			// 물체에 부딪힌 경우
			Collider brickCol = BlickRaycast._castHit.collider;
			switch (brickCol.tag)
			{
				case "brick":
					{
						FieldObject brick = brickCol.gameObject.GetComponentInParent<FieldObject>();
						brick.Damage(MonoSingleton<GameInfo>.Instance.totalBallDamage);
					}	break;
				case "Object":
					if (_collisioned.Contains(brickCol.GetInstanceID()) == false)
					{
						_collisioned.Add(brickCol.GetInstanceID());
						FieldObject brick = brickCol.gameObject.GetComponentInParent<FieldObject>();
						brick.Damage(MonoSingleton<GameInfo>.Instance.totalBallDamage);
					}
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Casts against mask 8 and ignores every tag except floor. The first floor in the returned
	/// order lands the ball; with no floor, it moves the full distance.
	/// </summary>
	public void MoveToFloor(float dist)
	{
		float ballRadius = MonoSingleton<GameInfo>.Instance.BallSize * 0.5f;

		RaycastHit[] hits = BlickRaycast.SphereCastAll(transform.position, ballRadius, transform.up, dist, 8);
		foreach( RaycastHit hit in hits )
		{
			Collider brickCol = hit.collider;
			if (brickCol != null)
			{
				switch (brickCol.tag)
				{
					case "floor":
						transform.position = hit.point + hit.normal * ballRadius;
						BaseInstance<BallManager>.Instance.CollectBall(this);
						OnAct(false);
						_collisioned.Clear();
						return;
					default:
						break;
				}
			}
		}
		transform.position += transform.up * dist;
	}

	public void GoCenter()
	{
		// 스테이지 밖에 있으면 바로 모음
		if (IsInStage() == false)
		{
			EndMoveCenter(false);
			return;
		}
		_isCollision = false;
		_isCollect = true;

		ObjectMove move = GetComponent<ObjectMove>();
		// A 0.20 tween to FirstBallPos, after which ActiveEnd collects the ball.
		move.Move(transform.position, BaseInstance<BallManager>.Instance.FirstBallPos, 0.20f, ActiveEnd, false);
		move.IsLocal = false;
	}
	protected void ActiveEnd(object o)
	{
		BaseInstance<BallManager>.Instance.CollectBall(this);
		OnAct(false);
		_collisioned.Clear();
	}

	/// <summary>
	/// Uses an inclusive ±2500 box on x and y and ignores z. For example, x = 2500 is inside, but
	/// 2500.1 is outside.
	/// </summary>
	public bool IsInStage()
	{
		if(-2500f > transform.position.x || 2500f < transform.position.x)
		{
			return false;
		}
		if(-2500f > transform.position.y || 2500f < transform.position.y)
		{
			return false;
		}
		return true;
	}

	public void GoToCharacter()
	{
		_isCollision = false;

		// 캐릭터로 이동..
		Vector3 dir = (BaseInstance<BallManager>.Instance.ShotPos - transform.position).normalized;
		dir.z = 0f;
		transform.up = dir;
		ObjectMove move = GetComponent<ObjectMove>();
		// EndMoveCenter casts its callback argument to bool, so the value ObjectMove passes back
		// must be a bool.
		move.Move(transform.position, BaseInstance<BallManager>.Instance.ShotPos, 0.20f, EndMoveCenter, false);
		move.IsLocal = false;
	}

	/// <summary>
	/// Shows or hides the sprite according to o and reports the ball to CollectEnd. Only balls
	/// picked up through GetBall add to EatBallCount and show the label, which sits over the
	/// character or at the ball when there is no Char.
	/// </summary>
	public void EndMoveCenter(object o)
	{
		OnSprite((bool)o);

		BaseInstance<BallManager>.Instance.CollectEnd(this);

		// 획득
		if (_getBall != 0)
		{
			_getBall = 0;
			// 수집 갯수 증가..
			MonoSingleton<GameInfo>.Instance.EatBallCount++;

			Vector3 pos = transform.position;
			if (null != BaseInstance<PlayerCharacter>.Instance.Char)
			{
				pos = BaseInstance<PlayerCharacter>.Instance.Char._parentShowStateLabel.position;
			}
			ShowStateLabel.Show(pos, "pick axe", 1);
		}
	}
	public void OnSprite(bool act)
	{
		// The sprite name comes from the PickAxeUprade row for the current BallLevel, so the look
		// follows upgrades on the next call.
		UISprite uiSprite = GetComponentInChildren<UISprite>(true);
		uiSprite.enabled = act;
		uiSprite.spriteName = Singleton<XmlManager>.Instance.GetXml("PickAxeUprade", string.Empty).GetString(MonoSingleton<GameInfo>.Instance.BallLevel, "Sprite");
	}
	public void OnAct(bool act)
	{
		enabled = act;
		TweenRotation twRot = GetComponentInChildren<TweenRotation>(true);
		twRot.enabled = act;
		if (act == true)
		{
			float size = MonoSingleton<GameInfo>.Instance.BallSize;
			// Scale is reapplied on each activation, so BallSize changes take effect.
			transform.localScale = new Vector3(size, size, size);
			BaseInstance<BallManager>.Instance.AddActiveBall(this);
		}
		else
		{
			BaseInstance<BallManager>.Instance.RemoveActiveBall(this);
		}
		_collisioned.Clear();
	}
	public void GetBall(Vector3 start)
	{
		_getBall = 1;
		transform.position = start;

		Vector3 target = BaseInstance<BallManager>.Instance.ShotPos;
		// The landing target keeps ShotPos.y and the ball's z, with a random x.
		target.x = UnityEngine.Random.Range(_rangeLeft, _rangeRight);
		target.z = transform.position.z;

		OnAct(false);
		OnSprite(true);

		// 충돌할 땅의 위치를 찾아내서 2차 베지어로 떨어트린다.
		RaycastHit[] hits = BlickRaycast.SphereCastAll(start, 1f, (target - start).normalized, 2000f, 8);
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.tag == "floor")
			{
				BaseInstance<EventCountManager>.Instance.Lock(this);
				// Only the vertical gap survives. Example: start y 300 and floor y -500 give ctrl
				// (0, 800, 0).
				Vector3 ctrl = transform.position - hit.point;
				ctrl.x = 0f; ctrl.z = 0f;
				ObjectMove move = GetComponent<ObjectMove>();
				move.BezierMove(transform.position, hit.point, ctrl, 1f, GetBallEnd, this);
				move.IsLocal = false;
				break;
			}
		}
	}
	/// <summary>
	/// Releases GetBall's lock and queues GoToCharacter on CollectFunc. Each call adds another
	/// subscription.
	/// </summary>
	public void GetBallEnd(object o)
	{
		BaseInstance<EventCountManager>.Instance.RemoveLock(this);

		BaseInstance<CollectManager>.Instance.CollectFunc += GoToCharacter;
	}
}
