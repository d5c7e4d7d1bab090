using UnityEngine.Events;

// Vungle: the second rewarded video network; complete(true) only when it was watched to the end.
public class AdsVungleMgr : AdsBaseMgr
{
    public void Init()
    {
        AdService.VideoInitialised = true;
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
