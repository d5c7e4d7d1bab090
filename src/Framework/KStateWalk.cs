/*
 * State that plays the walk clip on entering, without moving the character.
 */
using UnityEngine;

public class KStateWalk : KState
{
    public string _aniName = "walk";

    public override void OnEnter()
    {
        Target.SetAni(_aniName);
    }
}
