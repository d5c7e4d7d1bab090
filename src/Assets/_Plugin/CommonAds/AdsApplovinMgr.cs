using UnityEngine.Events;

// AppLovin: the second interstitial (pop ad) network.
public class AdsApplovinMgr : AdsBaseMgr
{
    public void Init()
    {
    }

    public bool IsReadyAds()
    {
        return AdService.VideoReady;
    }

    public void ShowAds(UnityAction<bool> complete)
    {
        AdService.ShowVideo(complete.Invoke);
    }
}
