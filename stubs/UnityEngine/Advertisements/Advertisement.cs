// Stand-in for Unity Ads (UnityEngine.Advertisements): hands on to the ad-service stand-in (stubs/Ads/AdService.cs).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId)
        {
            AdService.VideoInitialised = true;
        }

        public static bool IsReady(string placementId)
        {
            return AdService.VideoReady;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            AdService.ShowVideo(watched =>
            {
                if (options != null && options.resultCallback != null)
                {
                    // The placement id is ignored and Failed is never reported, unlike Unity Ads,
                    // which reports Failed when an ad cannot be shown.
                    options.resultCallback(watched ? ShowResult.Finished : ShowResult.Skipped);
                }
            });
        }
    }
}
