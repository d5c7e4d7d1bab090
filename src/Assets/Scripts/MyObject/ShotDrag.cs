/*
 * Handles the aim-and-shoot drag gesture. A press fixes a start point just below the pointer,
 * drags move the end point, and a release fires the ball if the drag was long enough. ShotLine and
 * the user drag line show the aim while the button is held. The gesture is only accepted while the
 * stage is in the drag phase and the event counter is unlocked.
 */
using UnityEngine;

public class ShotDrag : BaseManager<ShotDrag>
{
	/// <summary>
	/// Minimum drag distance, in world units, that counts as a shot; read from XML in Init.
	/// </summary>
	protected float _needLength;

	/// <summary>
	/// Flips on every press call, so true means held and false means released.
	/// </summary>
	protected bool _isClick;

	/// <summary>
	/// 1 while a press is active; a release only fires when this is 1, and it is then cleared.
	/// </summary>
	protected int _step;

	public Camera _camera;

	public ShotLineObject _userDragLine;

	public ShotLine _shotLine;

	protected Vector3 _shotDragStart = Vector3.zero;

	protected Vector3 _shotDragEnd = Vector3.zero;

	public Vector3 ShotDragStart => _shotDragStart;

	public Vector3 ShotDragEnd => _shotDragEnd;

	public override void Init()
	{
		// Must run before IsDrag is used, since a zero threshold would make any upward drag a
		// shot.
		_needLength = Singleton<XmlManager>.Instance.GetXml("StringData").GetFloat("ShotLineNeedLength", Static._data);
		if (_camera == null)
		{
			_camera = Object.FindObjectOfType<UICamera>().GetComponent<Camera>();
		}
		_userDragLine.OnEnter();
	}

	public override void Reset()
	{
		_userDragLine.OnEnter();
		_shotLine.OnOff(false);
	}

	private void OnPress()
	{
		if (MonoSingleton<GameInfo>.Instance._progress != eStageProgress.drag)
		{
			return;
		}
		// Flipped before the lock check so press and release stay paired even while input is
		// locked.
		_isClick = !_isClick;
		if (BaseInstance<EventCountManager>.Instance.IsLock())
		{
			return;
		}
		if (_isClick)
		{
			_step = 1;
			_shotDragEnd = _camera.ScreenToWorldPoint(Input.mousePosition);
			// Places the start 1.01 times the threshold below the pointer, so the drag is already
			// valid on press: with a threshold of 100 the start is 101 below and DragLength is
			// 101.
			_shotDragStart = _shotDragEnd + Vector3.down * _needLength * 1.01f;
			_shotLine.OnOff(true);
			_userDragLine.gameObject.SetActive(true);
			_userDragLine.OnUpdate();
			return;
		}
		switch (_step)
		{
		case 1:
			_step = 0;
			_shotDragEnd = _camera.ScreenToWorldPoint(Input.mousePosition);
			_shotLine.OnOff(false);
			_userDragLine.gameObject.SetActive(false);
			if (IsDrag())
			{
				BaseInstance<BallManager>.Instance.SetDir();
				BaseInstance<BallManager>.Instance.ShotStart();
				BaseInstance<StepManager>.Instance.OnNextStep("StepProgress");
				BaseInstance<PlayerCharacter>.Instance.OnState("throw");
			}
			break;
		}
	}

	private void OnDrag()
	{
		if (MonoSingleton<GameInfo>.Instance._progress == eStageProgress.drag && _isClick)
		{
			_shotDragEnd = _camera.ScreenToWorldPoint(Input.mousePosition);
			_userDragLine.OnUpdate();
		}
	}

	public float DragLength()
	{
		Vector3 drag = _shotDragEnd - _shotDragStart;
		// Only an upward drag counts: if the end is level with or below the start, the length is 0
		// and no shot fires.
		return (!(_shotDragEnd.y > _shotDragStart.y)) ? 0f : drag.magnitude;
	}

	public bool IsDrag()
	{
		return _needLength <= DragLength();
	}

	public void On(bool active)
	{
		// Turns the collider that receives the press and drag events on or off.
		base.GetComponent<BoxCollider>().enabled = active;
	}
}
