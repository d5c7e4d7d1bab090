// Stand-in for the ad networks' SDKs (AdMob, Unity Ads, Vungle, AppLovin): one banner and one full-screen video.
using System;
using UnityEngine;

public static class AdService
{
    static Action<bool> _videoDone;

    // The banner's state, printed by the host's `show`.
    public static bool BannerShown { get; private set; }

    // A video stays open from ShowVideo until the host's `ad finish` or `ad skip`.
    public static bool VideoOpen
    {
        get { return _videoDone != null; }
    }

    // Set by the video networks' Init (the game's AdsMgr.InitVedioAds); a new run starts without (EngineLoop.Reset).
    public static bool VideoInitialised;

    // A video is ready once the video networks are initialised, unless MINEBREAKER_ADS=none: the network has none to show.
    public static bool VideoReady
    {
        get { return VideoInitialised && Environment.GetEnvironmentVariable("MINEBREAKER_ADS") != "none"; }
    }

    public static void ShowBanner()
    {
        if (!BannerShown)
        {
            BannerShown = true;
            EngineLoop.Report("ad", "banner shown");
        }
    }

    public static void HideBanner()
    {
        if (BannerShown)
        {
            BannerShown = false;
            EngineLoop.Report("ad", "banner hidden");
        }
    }

    // done(true) when watched to the end, done(false) when closed early (or another video is already open).
    public static void ShowVideo(Action<bool> done)
    {
        if (VideoOpen)
        {
            done(false);
            return;
        }
        _videoDone = done;
        EngineLoop.Report("ad", "video shown");
    }

    // Host command `ad finish`: the open video was watched to the end.
    public static bool Finish()
    {
        return Close(true, "video watched to the end");
    }

    // Host command `ad skip`: the open video was closed early.
    public static bool Skip()
    {
        return Close(false, "video closed early");
    }

    static bool Close(bool watched, string text)
    {
        Action<bool> done = _videoDone;
        if (done == null)
        {
            return false;
        }
        _videoDone = null;
        EngineLoop.Report("ad", text);
        done(watched);
        return true;
    }
}
