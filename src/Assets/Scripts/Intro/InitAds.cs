/*
 * Sets up top banner ads and video ads each time IsEnable is set to true.
 */
using UnityEngine;

public class InitAds : BaseMonoObject
{
    public override bool IsEnable
    {
        get { return base.IsEnable; }
        set { base.IsEnable = value; if (value) { OnEnter(); } }
    }

    public override void OnEnter()
    {
        AdsMgr.Inst.InitBanners( eAdPos.Top );
        AdsMgr.Inst.InitVedioAds();
    }
}
