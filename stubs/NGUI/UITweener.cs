// Stand-in for NGUI's UITweener and TweenRotation (NGUI is not available here): advanced in Update while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;

    float mFactor;

    protected void Update()
    {
        mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (style == Style.Once && mFactor >= 1f)
        {
            mFactor = 1f;
            // This tween only stops here, whereas NGUI's UITweener also runs its onFinished
            // delegates when a Once tween ends.
            enabled = false;
        }
        else if (style == Style.Loop)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            mFactor -= Mathf.Floor(mFactor / 2f) * 2f;
        }
        OnUpdate(mFactor > 1f ? 2f - mFactor : mFactor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}
