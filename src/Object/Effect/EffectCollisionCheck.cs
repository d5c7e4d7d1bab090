/*
 * Checks each frame whether the object's movement since the previous frame swept into a collider
 * on _targetLayer carrying one of _collisionTags. On the first match it disables itself and passes
 * the hit to the callback. Reset records the start position and re-enables the check; without
 * Reset, the first sweep is measured from the zero vector.
 */
using UnityEngine;

public class EffectCollisionCheck : ObjectComponent
{
    public string[] _collisionTags = new string[] { };
    public int _targetLayer = 8;

    protected Static.functionParam1 callBack;
    public Static.functionParam1 Callback
    {
        set { callBack = value; }
    }
    
    protected Vector3 _prevPos;

    void Update()
    {
        UpdateCollision();
    }

    public override void Reset()
    {
        _prevPos = transform.localPosition;
        enabled = true;
    }

    protected void UpdateCollision()
    {
        Move(_prevPos, transform.localPosition);
        _prevPos = transform.localPosition;
    }

    protected void Move(Vector3 prevPos, Vector3 currPos)
    {
        var deltaMovement = (currPos - prevPos);
        var dir = deltaMovement.normalized;
        dir.z = 0;

        Ray ray = new Ray(_prevPos, transform.up);
        RaycastHit hit = new RaycastHit();
        // The sphere is cast from the current world position along transform.up, with half the x
        // scale as radius, over the local distance moved since the last frame.
        Physics.SphereCast(transform.position, transform.lossyScale.x * 0.5f, transform.up,
            out hit, deltaMovement.magnitude, 1 << _targetLayer);
        Collider collider = hit.collider;

        if (collider != null)
        {
            foreach (var tag in _collisionTags)
            {
                if (tag == collider.tag && null != callBack)
                {
                    // Disabling before the callback stops further checks until Reset runs. With no
                    // callback set, nothing matches and the component stays enabled.
                    enabled = false;
                    callBack(hit);
                    break;
                }
            }
        }
    }
}
