// Physics layer indexes (BlickRaycast shifts them into masks).
public enum eLayerMask
{
    Wall = 8,
}
