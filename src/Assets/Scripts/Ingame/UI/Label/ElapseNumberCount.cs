/*
 * Counts a number over time. SetCount stores the range and callback and enables the component;
 * each Update adds the frame time and passes the linear value, so 0 to 100 over 2 s gives 25 at
 * 0.5 s. At the duration it sends exactly _to, disables itself and optionally destroys its object;
 * a zero duration does this on the first Update.
 */
using System;
using UnityEngine;

// Counts a number from one value to another over a time, handing each step to a callback (score and coin labels).
public class ElapseNumberCount : MonoBehaviour
{
    public bool _selfDestroy = true;

    protected float _duration;
    protected float _elapsedTime;
    protected double _from;
    protected double _to;
    protected Action<double> _onCount;

    public static ElapseNumberCount Create()
    {
        return new GameObject("ElapseNumberCount").AddComponent<ElapseNumberCount>();
    }

    public void SetCount(float duration, double from, double to, Action<double> onCount)
    {
        _duration = duration;
        _elapsedTime = 0f;
        _from = from;
        _to = to;
        _onCount = onCount;
        enabled = true;
    }

    private void Update()
    {
        if (_onCount == null)
        {
            enabled = false;
            return;
        }

        _elapsedTime += Time.deltaTime;
        if (_elapsedTime < _duration)
        {
            _onCount(_from + (_to - _from) * (_elapsedTime / _duration));
            return;
        }

        enabled = false;
        _onCount(_to);
        if (_selfDestroy)
            Destroy(gameObject);
    }
}
