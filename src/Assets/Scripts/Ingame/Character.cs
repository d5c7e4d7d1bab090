/*
 * Drives a character through its FSMManager, which it ticks every frame. It also gives states and
 * messages a shared set of actions: play a named Animation clip, switch state, play a sound, spawn
 * an effect under _effectNode, or walk to a point. Init must run before use; it builds the FSM's
 * state table, enters the start state through Reset, then initializes _initObjects. Movement is
 * handed to the sibling ObjectMove component. When a move ends, the state named in its argument is
 * entered, which is how states chain into one another.
 */
using UnityEngine;

public class Character : BaseMonoObject
{
    public float _moveLengthPerSec = 100.0f;
    public Animation _ani;

    public FSMManager _fsmMgr;
    public Transform _effectNode;
    public BaseMonoObject[] _initObjects = new BaseMonoObject[] { };
    public BaseMonoObject[] _resetObjects = new BaseMonoObject[] { };

    public Transform _parentShowStateLabel;
    protected string _currAniName = string.Empty;
    protected Vector3 _targetPos;

    public Transform target { get; set; }
    
    protected void Update()
    {
        _fsmMgr.OnUpdate();
    }

    public void SetAni(string aniName)
    {
        // Returns without change when there is no Animation or it has no clip named aniName, so a
        // state may ask for a clip the model lacks.
        if (null == _ani)
        {
            return;
        }
        if (null == _ani[aniName])
        {
            return;
        }

        if (_ani.isPlaying)
        {
            _ani.Stop();
        }

        _currAniName = aniName;
        _ani.Play(aniName);
    }

    public void AniStop()
    {
        _ani.Stop();
    }

    public override void Init()
    {
        // The FSM must build its state table first, because Reset looks the start state up by
        // name.
        _fsmMgr.Init();
        Reset();

        foreach (var obj in _initObjects)
        {
            obj.Init();
        }
    }

    public override void Reset()
    {
        // Objects in _resetObjects get Init rather than Reset, so they are fully reinitialized on
        // every reset.
        _fsmMgr.SetState(_fsmMgr._startState._stateName);

        foreach (var obj in _resetObjects)
        {
            obj.Init();
        }
    }

    public virtual void StateEnd(string endStateName)
    {
    }

    /// <summary>
    /// These handlers take object so they can be reached through SendMessage with one argument;
    /// here o is expected to be a state name.
    /// </summary>
    public virtual void OnState(object o)
    {
        _fsmMgr.SetState(o as string);
    }

    public virtual void OnSound(object o)
    {
        BaseInstance<SoundManager>.Instance.PlayEffectSound(o as string, 1.0f);
    }

    public virtual void OnEffect(object o)
    {
        var effectName = o as string;
        BaseInstance<EffectManager>.Instance.Create(effectName, _effectNode);
    }

    public virtual void OnCommand(object o)
    {
        var str = o as string;
    }

    public void GoTarget(Vector3 targetPos, object o, float speed)
    {
        _targetPos = targetPos;

        var dir = _targetPos - this.transform.position;
        // Faces the target: yaw is 180 when it lies to the right (positive x), otherwise 0.
        this.transform.localEulerAngles = new Vector3(0.0f, 0.0f < dir.normalized.x ? 180.0f : 0.0f, 0.0f);

        var objMove = this.GetComponent<ObjectMove>();
        // Duration is distance divided by speed, e.g. 300 units at speed 100 takes 3 seconds;
        // MoveEnd receives o when the move ends.
        objMove.Move(this.transform.position, _targetPos, dir.magnitude / speed, MoveEnd, o);
        objMove.IsLocal = false;
    }

    protected void MoveEnd(object o)
    {
        // o must be a string state name; the cast throws on any other type.
        _fsmMgr.SetState((string)o);
    }
}
