/*
 * Patrol walks the character toward the farther of ExplodeManager's left and right points. On
 * arrival it enters patrol arrive, which re-enters patrol on its next update, so the character
 * paces between the two points. While patrolling it switches to attack once the current explode
 * object is within 200 units. Appear moves the character vertically to the height of _charPos and
 * then goes idle.
 */
using UnityEngine;

public class KStatePatrol : KState
{
    public string _aniName = "walk";

    public override void OnEnter()
    {
        Target.SetAni(_aniName);

        Target.target = null;
        var leftCharacter = BaseInstance<ExplodeManager>.Instance._left;
        var rightCharacter = BaseInstance<ExplodeManager>.Instance._right;

        var leftDist = (leftCharacter.position - Target.transform.position).magnitude;
        var rightDist = (rightCharacter.position - Target.transform.position).magnitude;

        // Ties pick the left point.
        var moveTarget = leftDist >= rightDist ? leftCharacter : rightCharacter;
        var target = moveTarget.position;

        Target.GoTarget(target, "patrol arrive", Target._moveLengthPerSec);
    }

    public override void OnUpdate()
    {
        if(null == BaseInstance<ExplodeManager>.Instance._explodeObject)
        {
            return;
        }

        // The explode object becomes the target each tick, so a replaced object is picked up
        // without re-entering the state.
        Target.target = BaseInstance<ExplodeManager>.Instance._explodeObject.transform;

        var targetPos = Target.target.position;
        var myPos = Target.transform.position;
        var dist = (targetPos - myPos).magnitude;

        var charRange = 200.0f;
        if (charRange >= dist)
        {
            Target.GetComponent<ObjectMove>().Stop();
            Target.OnState("attack");
        }
    }

    public override void OnLeave()
    {
        Target.AniStop();
    }
}

public class KStatePatrolArrive : KState
{
    public override void OnUpdate()
    {
        Target.OnState("patrol");
    }
}

public class KStateAppear : KState
{
    public float _appearTime = 500.0f;

    public override void OnEnter()
    {
        var target = Target.transform.position;
        target.y = BaseInstance<ExplodeManager>.Instance._charPos.position.y;
        // Here _appearTime serves as a speed, so the move lasts distance / 500 seconds; 1000 units
        // take 2.
        Target.GoTarget(target, "idle", _appearTime);
    }
}
