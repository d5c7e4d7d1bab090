/*
 * Death variant that spawns an ad object and pays coin and cash, without the base lock, score or
 * chain steps.
 */
using UnityEngine;

public class BrickAds : Brick
{
    public override void OnAction()
    {
        CreateAds();
        OnChangeAnim("death");
        OnCoin();
        OnCash();
        GetComponentInChildren<Collider>().enabled = false;
    }

    protected void CreateAds()
    {
        ShowUnityAds.Create(transform.position);
    }
}
