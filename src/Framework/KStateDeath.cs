/*
 * State that plays the death clip on entering.
 */
using UnityEngine;

public class KStateDeath : KState
{
    public string _aniName = "death";
    public override void OnEnter()
    {
        Target.SetAni(_aniName);
    }
}
