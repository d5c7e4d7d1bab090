/*
 * Passes AdMob's banner and interstitial requests straight to AdService, whose video stands for
 * the interstitial in both its readiness check and ShowAds.
 */
using UnityEngine.Events;

// AdMob: the banner and the interstitial (pop ad).
public class AdsAdmobMgr : AdsBaseMgr
{
    public void InitBanner(eAdPos pos)
    {
    }

    public void InitInterstitaial()
    {
    }

    public bool IsBannerReady()
    {
        return true;
    }

    public void ShowBanner()
    {
        AdService.ShowBanner();
    }

    public void HideBanner()
    {
        AdService.HideBanner();
    }

    public bool IsReadyAdsInterstitaial()
    {
        return AdService.VideoReady;
    }

    public void ShowAds(UnityAction<bool> complete)
    {
        // complete must not be null: taking complete.Invoke as the callback throws here, before
        // AdService is reached.
        AdService.ShowVideo(complete.Invoke);
    }
}
