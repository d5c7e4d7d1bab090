/*
 * A brick that never loses HP. Each hit fires a beam in the orientation Reset picked at random.
 * The beam damages every brick-tagged collider along both directions by the current ball damage.
 * Once hit, it leaves the field at the next move-down.
 */
using System;
using UnityEngine;

// Beem.cs <= 파일명
public class BrickBeem : Brick
{
	public enum eType
	{
		Horizonal,
		Vertical
	}

	protected bool _isHited;

	public eType _type;
	public GameObject _body;

	public float _radius = 50f;

	public override void Init()
	{
		base.Init();
		Reset();
	}

	public override void Reset()
	{
		base.Reset();
		_isHited = false;
		Collider col = GetComponentInChildren<Collider>();
		col.enabled = true;

		// Range(0, 2) on ints yields 0 or 1, giving horizontal or vertical about equally often.
		int ran = UnityEngine.Random.Range(0, 2);
		switch ((eType)ran)
		{
			case eType.Horizonal:
				_type = eType.Horizonal;
				_body.transform.localEulerAngles = Vector3.zero;
				break;
			default:
				_type = eType.Vertical;
				_body.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
				break;
		}

		OnChangeAnim("idle");
	}

	public override int Damage(float damage)
	{
		_isHited = true;
		OnChangeAnim("hit");
		switch (_type)
		{
			case eType.Horizonal:
				HorizonBeem();
				break;
			default:
				VerticalBeem();
				break;
		}

		// Returns 0 so the ball bounces as if the hit landed; the beam's own HP is untouched.
		return 0;
	}

	public override void OnAction()
	{
		BaseInstance<StageObjectManager>.Instance.AddObject(gameObject, false);
	}

	//! 여기 부분 해킹이다. -_-
	public override void OnMoveDown()
	{
		// _isHited is reset only in Reset, so a beam hit once is removed instead of moving down.
		if (_isHited)
		{
			BaseInstance<StageObjectManager>.Instance.AddObject(gameObject, false);
		}
		else
		{
			base.OnMoveDown();
		}
	}

	protected void HorizonBeem()
	{
		Vector3 pos = transform.position;
		// Sweeps radius _radius out to 1200 units each way on mask 8. Only colliders tagged
		// "brick" take damage.
		RaycastHit[] hit = BlickRaycast.SphereCastAll(pos, _radius, Vector3.left, 1200f, 8);
		string brick = "brick";
		float damage = MonoSingleton<GameInfo>.Instance.totalBallDamage;
		foreach (RaycastHit h in hit)
		{
			if (h.collider.tag == brick)
				h.collider.GetComponentInParent<FieldObject>().Damage(damage);
		}
		hit = BlickRaycast.SphereCastAll(pos, _radius, Vector3.right, 1200f, 8);
		foreach (RaycastHit h in hit)
		{
			if (h.collider.tag == brick)
				h.collider.GetComponentInParent<FieldObject>().Damage(damage);
		}
	}

	protected void VerticalBeem()
	{
		Vector3 pos = transform.position;
		// The vertical beam reaches 2000 units each way instead of 1200.
		RaycastHit[] hit = BlickRaycast.SphereCastAll(pos, _radius, Vector3.up, 2000f, 8);
		string brick = "brick";
		float damage = MonoSingleton<GameInfo>.Instance.totalBallDamage;
		foreach (RaycastHit h in hit)
		{
			if (h.collider.tag == brick)
				h.collider.GetComponentInParent<FieldObject>().Damage(damage);
		}
		hit = BlickRaycast.SphereCastAll(pos, _radius, Vector3.down, 2000f, 8);
		foreach (RaycastHit h in hit)
		{
			if (h.collider.tag == brick)
				h.collider.GetComponentInParent<FieldObject>().Damage(damage);
		}
	}
}
