/*
 * Draws a single scrolling aim line, in one of three modes chosen in OnEnter. First casts from its
 * own position along its up axis. Extend starts where the previous segment bounced and follows its
 * reflection. UserDrag stretches between the drag start and end points. Each object clones its own
 * material so that texture tiling and scrolling do not affect the other lines. The cast stores the
 * hit point, reflected direction and hit type, which the next segment reads.
 */
using UnityEngine;

public class ShotLineObject : BaseMonoObject
{
	public enum eType
	{
		First,
		Extend,
		UserDrag
	}

	public enum eHitType
	{
		None,
		Target,
		Floor
	}

	/// <summary>
	/// Per-mode update routine chosen in OnEnter; OnUpdate does nothing until it is set.
	/// </summary>
	protected Static.function func;

	protected float _length;

	public int _index;

	public eType _type;

	/// <summary>
	/// Holds an eHitType value as an int; Extend segments read the previous segment's value.
	/// </summary>
	public int _hitType;

	public UITexture _uiTexture;

	public Material _refMat;

	public Vector3 _hitPos = Vector3.zero;

	public Vector3 _reflect = Vector3.zero;

	public GameObject _lineObject;

	public GameObject _goHitPos;

	protected string[] _tags = new string[3] { "brick", "wall", "floor" };

	public float _tilingSize = 60f;

	public float _offsetSpeed = 1f;

	public float _offsetSpeedAdj = 2f;

	private void Awake()
	{
		CreateMaterial();
	}

	private void OnDestroy()
	{
		if (_uiTexture.material != null)
		{
			// Frees the per-object material cloned in CreateMaterial.
			Object.DestroyImmediate(_uiTexture.material);
			_uiTexture.material = null;
		}
	}

	protected void CreateMaterial()
	{
		if (_uiTexture.material == null)
		{
			// Cloned so that changing the tiling or scroll on this line leaves the shared
			// reference material alone.
			_uiTexture.material = Object.Instantiate(_refMat);
		}
	}

	public override void OnEnter()
	{
		CreateMaterial();
		_length = Singleton<XmlManager>.Instance.GetXml("StringData").GetFloat("LineLength", Static._data);
		switch (_type)
		{
		case eType.First:
			func = UpdateFirst;
			break;
		case eType.UserDrag:
			func = UserDrag;
			break;
		default:
			func = UpdateExtend;
			break;
		}
		Show(false);
	}

	public override void OnUpdate()
	{
		if (func != null)
		{
			func();
		}
	}

	public void Show(bool show)
	{
		if (base.gameObject.activeSelf != show)
		{
			base.gameObject.SetActive(show);
		}
		if (_goHitPos != null)
		{
			// The hit marker is scaled to half the ball size, matching the sphere cast radius.
			float radius = MonoSingleton<GameInfo>.Instance.BallSize * 0.5f;
			Vector3 localScale = _goHitPos.transform.localScale;
			localScale.x = radius;
			localScale.y = radius;
			localScale.z = radius;
			_goHitPos.transform.localScale = localScale;
		}
	}

	private void UpdateFirst()
	{
		Show(true);
		_hitType = (int)eHitType.None;
		float length = Raycast(_length);
		// The y scale is half the visible length, because Raycast returns half the distance to the
		// hit.
		if (length != _lineObject.transform.localScale.y)
		{
			Vector3 localScale = _lineObject.transform.localScale;
			localScale.y = Raycast(_length);
			_lineObject.transform.localScale = localScale;
			Vector2 mainTextureScale = _uiTexture.material.mainTextureScale;
			// Keeps the texture density fixed: a scale of 120 with a tiling size of 60 repeats the
			// texture twice.
			mainTextureScale.y = localScale.y / _tilingSize;
			// Faster scroll for shorter lines: a tiling of 2 with an adjustment of 2 gives a speed
			// of 1.
			_offsetSpeed = 1f / mainTextureScale.y * _offsetSpeedAdj;
			_uiTexture.material.mainTextureScale = mainTextureScale;
		}
		ScrollTexture();
	}

	private void UpdateExtend()
	{
		Show(true);
		_hitType = (int)eHitType.None;
		ShotLineObject prevLine = BaseInstance<ShotDrag>.Instance._shotLine._goLines[_index - 1];
		// A miss or a floor hit ends the chain, so this segment and, through it, every later one
		// is hidden.
		switch ((eHitType)prevLine._hitType)
		{
		case eHitType.None:
		case eHitType.Floor:
			Show(false);
			return;
		}
		Vector3 localScale = _lineObject.transform.localScale;
		// Continues from the ball centre at the previous contact, heading along the bounce
		// direction.
		base.transform.up = prevLine._reflect;
		base.transform.position = prevLine._hitPos;
		localScale.y = Raycast(_length);
		if ((eHitType)prevLine._hitType == eHitType.None)
		{
			Show(false);
			return;
		}
		_lineObject.transform.localScale = localScale;
		Vector2 mainTextureScale = _uiTexture.material.mainTextureScale;
		mainTextureScale.y = localScale.y / _tilingSize;
		_offsetSpeed = 1f / mainTextureScale.y * _offsetSpeedAdj;
		_uiTexture.material.mainTextureScale = mainTextureScale;
		ScrollTexture();
	}

	private void UserDrag()
	{
		Show(true);
		Vector3 localScale = _lineObject.transform.localScale;
		Vector3 drag = BaseInstance<ShotDrag>.Instance.ShotDragEnd - BaseInstance<ShotDrag>.Instance.ShotDragStart;
		// Half the drag length, matching the half-length scale used by the other modes.
		localScale.y = drag.magnitude * 0.5f;
		_lineObject.transform.localScale = localScale;
		base.transform.position = BaseInstance<ShotDrag>.Instance.ShotDragStart;
		Vector2 mainTextureScale = _uiTexture.material.mainTextureScale;
		mainTextureScale.y = localScale.y / _tilingSize;
		_uiTexture.material.mainTextureScale = mainTextureScale;
		ScrollTexture();
		base.transform.up = drag.normalized;
	}

	protected void ScrollTexture()
	{
		if (_type != eType.UserDrag && _uiTexture != null)
		{
			Rect uvRect = _uiTexture.uvRect;
			// Scrolls the UV downward; once it reaches -1 it wraps back by 1 so the offset stays
			// bounded.
			uvRect.y -= Time.deltaTime * _offsetSpeed;
			if (-1f >= uvRect.y)
			{
				uvRect.y += 1f;
			}
			_uiTexture.uvRect = uvRect;
			if (_uiTexture.panel != null)
			{
				// The panel must rebuild its draw calls before the new UV shows on screen.
				_uiTexture.panel.RebuildAllDrawCalls();
			}
		}
	}

	protected float Raycast(float size)
	{
		float radius = MonoSingleton<GameInfo>.Instance.BallSize * 0.5f;
		// Casts a sphere the size of the ball so the line stops where the ball itself would touch.
		// If nothing is hit, size keeps the passed length and _hitPos keeps its last value.
		if (BlickRaycast.SphereCastAll(base.transform.position, radius, base.transform.up, _length * 2f, 8, _tags))
		{
			switch (BlickRaycast._castHit.collider.tag)
			{
			case "brick":
			case "wall":
				_reflect = Vector3.Reflect(base.transform.up, BlickRaycast._castHit.normal);
				// Zeroed to keep the bounce in the 2D play plane.
				_reflect.z = 0f;
				// Pushed out along the normal by the radius, so this is the ball centre at
				// contact, not the surface point.
				_hitPos = BlickRaycast._castHit.point + BlickRaycast._castHit.normal * radius;
				size = (_hitPos - base.transform.position).magnitude * 0.5f;
				_hitType = (int)eHitType.Target;
				break;
			case "floor":
				_hitPos = BlickRaycast._castHit.point + BlickRaycast._castHit.normal * radius;
				size = (_hitPos - base.transform.position).magnitude * 0.5f;
				_hitType = (int)eHitType.Floor;
				break;
			}
		}
		if (_goHitPos != null)
		{
			_goHitPos.transform.position = _hitPos;
		}
		return size;
	}
}
