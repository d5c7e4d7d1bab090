using UnityEngine;

// The Ads brick's video: spawned where the brick broke, it plays a video ad while the game waits,
// and closes when the video ends (or when the title or the result closes it).
public class ShowUnityAds : BaseInstance<ShowUnityAds>
{
    public static ShowUnityAds Create(Vector3 pos)
    {
        if (Instance != null)
        {
            return Instance;
        }

        GameObject go = new GameObject("ShowUnityAds");
        go.transform.position = pos;
        ShowUnityAds ads = go.AddComponent<ShowUnityAds>();
        if (!AdsMgr.Inst.IsReadyVedioAds())
        {
            ads.OnClose();
            return ads;
        }
        TimeScaling.Pause(ads);
        AdsMgr.Inst.ShowVideo(complete => ads.OnClose());
        return ads;
    }

    public void OnClose()
    {
        if (this == null)
        {
            return;
        }
        TimeScaling.Play(this);
        Destroy(gameObject);
    }
}
