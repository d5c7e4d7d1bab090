using System.IO;
using Minebreaker.Host;
using UnityEngine;
using Xunit;

// The native helpers through their public calls, against the Android stand-in (the device's settings answer,
// AndroidJavaObject.Calls keeps the calls made); and the ad plug-in's test screen through its buttons.
public class NativeTests
{
    /// <summary>
    /// Each tick is 1/30 s, so Frames(10) is about a third of a second.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
            EngineLoop.Tick(1f / 30f);
    }

    [Fact]
    public void SlAndroidNative_AnswersFromTheDevice_AndHandsItsRequestsToTheActivity()
    {
        TestGame.Reset(TestGame.NewData("native"));
        AndroidJavaObject.Calls.Clear();
        // The device answers are set before Init, and the finally block puts them back to their
        // defaults.
        AndroidJavaObject.Device["pushId"] = "push-7";
        AndroidJavaObject.Device["language"] = "ko";
        try
        {
            SlBaseNative native = SlBaseNative.Inst;
            bool complete = false;
            native.Init(() => complete = true);
            Frames(10);

            Assert.True(complete);
            Assert.Equal("push-7", native.pushID);
            // On fresh data the phone counts as changed until SavePhoneInfo is called.
            Assert.True(native.isChangePhone);
            native.SavePhoneInfo();
            Assert.False(native.isChangePhone);
            Assert.Equal("ko", native.GetLanguage());
            // The battery level arrives as a string, and "42" must end up as the integer 42.
            native.OnChangeBattery("42");
            Assert.Equal(42, native.battery);

            native.GoStore();
            native.SetPushOn(false);
            native.SetClipboard("g-123");
            native.RestartApp();
            Assert.Contains("currentActivity.initUnity(SlBaseNative)", AndroidJavaObject.Calls);
            Assert.Contains("currentActivity.goStore(market://details?id=com.examplegames.minebreaker)", AndroidJavaObject.Calls);
            Assert.Contains("currentActivity.SetPushOff()", AndroidJavaObject.Calls);
            Assert.Contains("currentActivity.clipboardCopyProc(g-123)", AndroidJavaObject.Calls);
            Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("getSystemService.set("));
            // RestartApp is called last, so the exit call must be the last one recorded.
            Assert.Equal("java.lang.System.exit(0)", AndroidJavaObject.Calls[AndroidJavaObject.Calls.Count - 1]);
        }
        finally
        {
            Application.persistentDataPath = null;
            AndroidJavaObject.Device["pushId"] = string.Empty;
            AndroidJavaObject.Device["language"] = "en";
        }
    }

    [Fact]
    public void EmAndroidActivity_Create_IntroducesItsObjectToTheActivity()
    {
        TestGame.Reset();
        AndroidJavaObject.Calls.Clear();

        emAndroidActivity.Create(null);

        // Create(null) must record exactly these two calls, in this order.
        Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity", "currentActivity.initUnity((singleton) emAndroidActivity)" }, AndroidJavaObject.Calls);
    }

    [Fact]
    public void EmGoogleStorage_Create_GivesOneInstanceThatOutlivesTheScene()
    {
        TestGame.Reset();
        // The scene builder is swapped for a no-op, so loading PlayScenes builds nothing new. Only
        // an object that survives the load can still be found. The original builder is restored in
        // finally.
        System.Action<string> builder = EngineLoop.SceneBuilder;
        EngineLoop.SceneBuilder = name => { };
        try
        {
            emGoogleStorage storage = emGoogleStorage.Create();
            EngineLoop.RequestLoadScene("PlayScenes");
            Frames(1);

            // This is written as != null rather than Assert.NotNull so that UnityEngine.Object's
            // equality, which treats a destroyed object as null, is what gets checked.
            Assert.True(storage != null);
            Assert.Same(storage, emGoogleStorage.Create());
        }
        finally
        {
            EngineLoop.SceneBuilder = builder;
        }
    }

    [Fact]
    public void AdsTestScene_ButtonsShowTheBanner_CountTheWatchedVideo_AndCheckReadiness()
    {
        TestGame.Reset();
        var output = new StringWriter();
        // The Game and the AdsTest scene are built directly instead of through TestGame.Open.
        var game = new Game(output);
        Scenes.Build(Scenes.AdsTest);
        // No popup ad is ready before Init: the caller hears so.
        bool? popup = null;
        AdsMgr.Inst.ShowpopAds(shown => popup = shown);
        Assert.False(popup);
        // Readiness is checked once before Init (False) and once after (True). Of the two videos,
        // only the finished one counts, so the gem line reads 1.
        foreach (string command in new[] { "click CheckReadyVedio", "show", "click Init", "click ShowBannerAds", "click ShowVedioAds", "ad finish", "click ShowVedioAds", "ad skip",
                                           "wait 0.1", "click CheckReadyVedio", "click CheckReadyPoupAds", "show" })
            game.Command(command);

        string screen = output.ToString();
        Assert.Contains("text Gem: Gem  : 1", screen);
        Assert.Contains("text CheckVedio: VedioAds Check : False", screen);
        Assert.Contains("text CheckVedio: VedioAds Check : True", screen);
        Assert.Contains("text CheckPop: PopupAds Check : True", screen);
        Assert.Contains("banner: shown", screen);
    }
}
