using UnityEngine;

// 시작할때 배너를 보여주는 스크립트
public class StartBanner : BaseMonoObject
{
    /// <summary>
    /// Polls every frame until the banner is ready, then shows it once and destroys itself.
    /// </summary>
    void Update()
    {
        // 광고를 보여줍니다!
        if (AdsMgr.Inst.IsReadyBannerAds())
        {
            RenviliaLog.Log("StartBanner");
            AdsMgr.Inst.ShowBannerAds();
            Destroy(gameObject);
        }
    }
}
