/*
 * Shows a lightning bolt between two points for _showTime seconds, then sends an optional message
 * to a target and, unless infinite, destroys itself. Show places the bolt's start and end objects
 * and restarts the timer. Update advances the timer and fires once when it reaches _showTime.
 * Awake finds the LightningBoltScript among the children, so Show needs Awake to have run.
 */
using UnityEngine;
using DigitalRuby.LightningBolt;

public class EffectLightningBolt : MonoBehaviour
{
    public float _showTime = 0.08f;

    protected LightningBoltScript _lightning;
    protected float _elapsedTime;
    protected float _length;
    protected Vector3 _start;
    protected Vector3 _end;
    protected GameObject _functionTarget;
    protected string _functionName;
    protected object _returnVal;
    protected Vector3 _dir;
    protected bool _isInfinite;
    protected float _currLength;

    protected void Awake()
    {
        _lightning = this.GetComponentInChildren<LightningBoltScript>();
    }

    protected void Update()
    {
        // Once the time is used up, Update does nothing, so the message fires once per Show.
        if (_showTime <= _elapsedTime)
        {
            return;
        }

        _elapsedTime += Time.deltaTime;
        // Clamping keeps elapsed time equal to _showTime, so the early return above holds on later
        // frames.
        if (_showTime < _elapsedTime)
        {
            _elapsedTime = _showTime;
        }

        if (_showTime <= _elapsedTime)
        {
            if (null != _functionTarget && !string.IsNullOrEmpty(_functionName))
            {
                _functionTarget.SendMessage(_functionName, _returnVal, SendMessageOptions.DontRequireReceiver);
            }
            _functionTarget = null;
            _returnVal = null;

            // An infinite bolt stays and can be shown again, since Show resets the timer.
            if (false == _isInfinite)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void Show(Vector3 start, Vector3 end, GameObject functionTarget, string functionName, object returnVal, System.Boolean infinite = false)
    {
        _start = start;
        _end = end;
        _functionTarget = functionTarget;
        _functionName = functionName;
        _returnVal = returnVal;
        _isInfinite = infinite;
        _elapsedTime = 0.0f;

        Show(start, end);
    }

    protected void Show(Vector3 start, Vector3 end)
    {
        _lightning.StartObject.transform.position = start;
        _lightning.EndObject.transform.position = end;

        _dir = end - start;
        _length = _dir.magnitude;
    }
}
