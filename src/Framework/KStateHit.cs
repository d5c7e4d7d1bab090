/*
 * State that plays one of its hit clips, chosen at random with each equally likely, on entering.
 */
using UnityEngine;

public class KStateHit : KState
{
    public string[] _aniNames = new string[]{
        "hit",
        "hit 2"
    };

    public override void OnEnter()
    {
        Target.SetAni(_aniNames[UnityEngine.Random.Range(0, _aniNames.Length)]);
    }
}
