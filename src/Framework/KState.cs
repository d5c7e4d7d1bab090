/*
 * Base state for FSMManager, carrying the state's name, its manager and the Character it drives,
 * all set by FSMManager.Init, plus an elapsed-time value. KStateAttack plays its clip and turns
 * the attacker and its target to face each other.
 */
using UnityEngine;

public class KState : BaseMonoObject
{
    protected float _elapsedTime;
    protected Character _target;
    public string _stateName = string.Empty;
    public FSMManager fsmMgr {get; set;}
    public float ElapsedTime
    {
        get
        {
            return _elapsedTime;
        }
        set
        {
            _elapsedTime = value;
        }
    }
    public Character Target
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;
        }
    }
}

public class KStateAttack : KState
{
    public string _aniName = "attack";

    public override void OnEnter()
    {
        Target.SetAni(_aniName);

        if(null != Target.target)
        {
            var t = Target.target.position - Target.transform.position;
            var angle = Target.transform.localEulerAngles;
            // Attacker yaw is 180 when the target lies to the right, else 0.
            angle.y = 0.0f < t.normalized.x ? 180.0f : 0.0f;
            Target.transform.localEulerAngles = angle;

            // The target gets the opposite yaw, 0 when the attacker has 180 or -180 when it has 0,
            // and also takes the attacker's x and z angles.
            angle.y -= 180.0f;
            Target.target.transform.localEulerAngles = angle;
        }
    }
}
