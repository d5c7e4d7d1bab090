using UnityEngine.Events;
using UnityEngine.Advertisements;

// Unity Ads: the rewarded video; complete(true) only when it was watched to the end.
public class AdsUnityAdsMgr : AdsBaseMgr
{
    public void Init()
    {
        Advertisement.Initialize(AdsMgr.Inst.APPID_UNITYADS);
    }

    public bool IsReadyAds()
    {
        return Advertisement.IsReady(AdsMgr.Inst.ADS_NAME_UNITYADS);
    }

    public void ShowAds(UnityAction<bool> complete)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = result => complete(result == ShowResult.Finished);
        Advertisement.Show(AdsMgr.Inst.ADS_NAME_UNITYADS, options);
    }
}
