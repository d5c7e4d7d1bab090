using UnityEngine;

// Moves its object from start to end over a time (straight, or along a quadratic Bezier bent by weight)
// and calls the callback once with its parameter when the end is reached.
public class ObjectMove : MonoBehaviour
{
    protected Vector3 _start;
    protected Vector3 _end;
    protected Vector3 _weight;
    protected bool _bezier;
    protected float _time;
    protected float _elapsedTime;
    protected bool _moving;
    protected bool _isLocal = true;
    protected Static.functionParam1 _callback;
    protected object _param;

    public bool IsLocal
    {
        get { return _isLocal; }
        set { _isLocal = value; }
    }

    public void Move(Vector3 start, Vector3 end, float time, Static.functionParam1 callback, object param)
    {
        Begin(start, end, Vector3.zero, false, time, callback, param);
    }

    public void BezierMove(Vector3 start, Vector3 end, Vector3 weight, float time, Static.functionParam1 callback, object param)
    {
        Begin(start, end, weight, true, time, callback, param);
    }

    protected void Begin(Vector3 start, Vector3 end, Vector3 weight, bool bezier, float time, Static.functionParam1 callback, object param)
    {
        _start = start;
        _end = end;
        _weight = weight;
        _bezier = bezier;
        _time = time;
        _elapsedTime = 0f;
        _callback = callback;
        _param = param;
        _moving = true;
        enabled = true;
    }

    // Cancels the move; the callback is not called.
    public void Stop()
    {
        _moving = false;
    }

    public void Reset()
    {
        Stop();
        _callback = null;
        _param = null;
    }

    private void Update()
    {
        if (!_moving)
            return;

        _elapsedTime += Time.deltaTime;
        float t = 0f < _time ? Mathf.Clamp01(_elapsedTime / _time) : 1f;
        if (t < 1f)
        {
            SetPosition(_bezier ? Bezier(t) : Vector3.Lerp(_start, _end, t));
            return;
        }

        SetPosition(_end);
        Static.functionParam1 callback = _callback;
        object param = _param;
        Reset();
        // The callback may start the next move on this component.
        if (callback != null)
            callback(param);
    }

    // P0 = start, P1 = start + weight, P2 = end.
    protected Vector3 Bezier(float t)
    {
        float u = 1f - t;
        return _start * (u * u) + (_start + _weight) * (2f * u * t) + _end * (t * t);
    }

    protected void SetPosition(Vector3 pos)
    {
        if (_isLocal)
            transform.localPosition = pos;
        else
            transform.position = pos;
    }
}
