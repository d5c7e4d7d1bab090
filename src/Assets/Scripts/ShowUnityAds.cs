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
        ads.Show();
        return ads;
    }

    void Show()
    {
        if (!AdsMgr.Inst.IsReadyVedioAds())
        {
            OnClose();
            return;
        }
        TimeScaling.Pause(this);
        AdsMgr.Inst.ShowVideo(OnVideoEnd);
    }

    void OnVideoEnd(bool complete)
    {
        OnClose();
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
