/*
 * State that plays the idle clip on entering.
 */
using UnityEngine;

public class KStateIdle : KState
{
    public string _aniName = "idle";
    public override void OnEnter()
    {
        Target.SetAni(_aniName);
    }
}
