using System.IO;
using Minebreaker.Host;
using UnityEngine;
using Xunit;
using static TestGame;

// The ads run as a player would, through the host's Game: the banner, the continue video (J30), the result's
// reward video with its cooldown (J31) and the Ads brick's video (J42). Each test closes the videos it opens.
public class AdsTests
{
    // From a fresh data folder to the lobby (consent given, account made, tutorial seen); a nick of its own
    // keeps these scores apart from the other tests' on the shared high-score service.
    static Game Lobby(out StringWriter output)
    {
        // The banner is held by AdService, not by the Game, so it is hidden first. Each test then
        // sees only the banner its own lobby shows.
        AdService.HideBanner();
        Game game = TestGame.Lobby("ads", out output, "AdsMiner");
        // A fixed seed makes the rows, and so every failed level, play out the same on each run.
        Random.InitState(9);
        return game;
    }

    // One shot with a brick put one row above the bottom: the rows come down and the level fails.
    static string Fail(Game game, StringWriter output)
    {
        Place("brick", 0, 8, 100f);
        // The shot is aimed straight up from the bottom of the screen.
        Run(game, output, "touch 0 -380", "drag 0 0", "release 0 0");
        string screen = "";
        // This waits at most 60 half-seconds (30 s of game time) for the continue popup or the
        // stage end. The screen is gathered on every wait, so a popup shown only in passing still
        // counts.
        for (int i = 0; i < 60 && Step() != "StepContinue" && Step() != "StepStageEnd"; ++i)
            screen += Run(game, output, "wait 0.5");
        return screen + Run(game, output, "wait 0.5", "show");
    }

    [Fact]
    public void J30_AWatchedVideoContinuesOnceAGameWithoutTheBottomRows_ASkippedOneGoesToTheStageEnd()
    {
        StringWriter output;
        Game game = Lobby(out output);
        Run(game, output, "click Start", "wait 1");
        string screen = Fail(game, output);
        Assert.Contains("window Popup_Continue", screen);
        Assert.Contains(" level_fail", screen);
        Assert.Contains("button Video \"", screen);
        Assert.Contains("label AdsState: " + SlXmlMgr.Instance.GetUIText(1001010), screen);

        // "ad finish" plays the video to its end; "ad skip" closes it early.
        screen = Run(game, output, "click Video", "wait 0.5", "ad finish", "wait 1", "show");
        Assert.Contains("[ad] video watched to the end", screen);
        Assert.Contains("step: StepUserInput", screen);
        Assert.DoesNotContain("Popup_Continue", screen);
        // Row 8 is one above the bottom, so a larger y is lower. Every brick left has y below 3:
        // the continue cleared the rows from 3 down.
        Assert.All(BaseInstance<StageObjectManager>.Instance.ActiveObjects, go => Assert.True(go.GetComponent<Brick>() == null || go.GetComponent<FieldObject>()._pt.y < 3));

        // The continue is offered once a game, so a second fail goes straight to the stage end.
        screen = Fail(game, output);
        Assert.Contains("step: StepStageEnd", screen);
        Assert.DoesNotContain("Popup_Continue", screen);

        // A new game offers the continue again.
        Run(game, output, "click OK", "wait 1", "click Start", "wait 1");
        Fail(game, output);
        screen = Run(game, output, "click Video", "wait 0.5", "ad skip", "wait 0.5");
        Assert.Contains("[msgbox] " + SlXmlMgr.Instance.GetUIText(1102006), screen);
        screen = Run(game, output, "click OK", "wait 1", "show");
        Assert.Contains("step: StepStageEnd", screen);
        Assert.Contains("window Popup_Result", screen);
        // The result's reward video is still on offer after a skipped continue video.
        Assert.DoesNotContain("NoRemainAds", screen);
    }

    [Fact]
    public void J31_TheResultsVideoWatchedGivesTheRewardAndStartsTheCooldown_SkippedGivesNothing()
    {
        StringWriter output;
        Game game = Lobby(out output);
        ItemManager items = MonoSingleton<ItemManager>.Instance;
        Run(game, output, "click Start", "wait 1");
        Fail(game, output);
        // Cancel on the continue popup goes to the result.
        string screen = Run(game, output, "click Cancel", "wait 1", "show");
        Assert.Contains("label FreeTime: " + SlXmlMgr.Instance.GetUIText(1102002), screen);
        Assert.DoesNotContain("FreeReward (disabled)", screen);

        int cash = items.ItemCount("cash");
        // A skipped reward video pays nothing and starts no cooldown: its end time stays 0.
        screen = Run(game, output, "click FreeReward", "wait 0.5", "ad skip", "wait 0.5");
        Assert.Contains("[msgbox] " + SlXmlMgr.Instance.GetUIText(1102004), screen);
        Assert.Equal(cash, items.ItemCount("cash"));
        Assert.Equal(0, MonoSingleton<GameInfo>.Instance.FreeAdsTimes[(int)GameInfo.eFreeAds.endpoint]);

        // The test plays again only to reach the result a second time.
        Run(game, output, "click OK", "wait 1", "click Start", "wait 1");
        Fail(game, output);
        Run(game, output, "click Cancel", "wait 1");
        screen = Run(game, output, "click FreeReward", "wait 0.5", "ad finish", "wait 0.5", "show");
        Assert.Contains("[msgbox] " + SlXmlMgr.Instance.GetUIText(1102003), screen);
        Assert.Equal(cash + 10, items.ItemCount("cash"));
        // Disabled, the button's sprite takes NGUI's disabled colour, which UIWidgetColorShare shares to its label.
        string grey = ", colour " + Color.gray;
        Assert.Contains("sprite FreeReward: btn_video" + grey, screen);
        Assert.Contains("button FreeReward (disabled) \"" + SlXmlMgr.Instance.GetUIText(1400093) + "\"" + grey, screen);
        string label = screen.Substring(screen.IndexOf("label FreeTime: ")).Split('\n')[0];
        // Read right after the reward, the remaining time shows as 04:59 in format 1002008.
        Assert.Equal("label FreeTime: " + string.Format(SlXmlMgr.Instance.GetUIText(1002008), "04:59"), label);
        // The cooldown counts by the wall clock (UtcNow ticks), not game time, so a real second
        // must pass before the label changes.
        System.Threading.Thread.Sleep(1100);
        Assert.DoesNotContain(label, Run(game, output, "wait 0.1", "show"));
        // The cool-down over: white again.
        MonoSingleton<GameInfo>.Instance.FreeAdsTimes[(int)GameInfo.eFreeAds.endpoint] = System.DateTime.UtcNow.Ticks;
        screen = Run(game, output, "wait 0.1", "show");
        Assert.Contains("button FreeReward \"", screen);
        Assert.DoesNotContain(grey, screen);
        Run(game, output, "click OK", "wait 1");
    }

    [Fact]
    public void NoVideo_TheContinueSaysSoWithVideoDisabled_AndTheResultsRewardSaysThereIsNone()
    {
        try
        {
            // This is set before the lobby so the host offers no video. It is cleared in finally
            // so later tests, which run one at a time, get videos again.
            System.Environment.SetEnvironmentVariable("MINEBREAKER_ADS", "none");
            StringWriter output;
            Game game = Lobby(out output);
            Run(game, output, "click Start", "wait 1");
            string screen = Fail(game, output);
            Assert.Contains("label AdsState: " + SlXmlMgr.Instance.GetUIText(1102007), screen);
            Assert.Contains("button Video (disabled)", screen);
            Assert.Contains("label NoRemainAds", Run(game, output, "click Cancel", "wait 1", "show"));
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("MINEBREAKER_ADS", null);
        }
    }

    [Fact]
    public void J42_TheBannerOnTheLobbyAndPauseNotInPlay_AndTheAdsBricksVideoAtTheBrickCoversTheScreenUntilItEnds()
    {
        StringWriter output;
        Game game = Lobby(out output);
        // The banner is on in the lobby and in pause, and off during play.
        Assert.Contains("banner: shown", Run(game, output, "show"));
        Assert.Contains("banner: hidden", Run(game, output, "click Start", "wait 1", "show"));
        Assert.Contains("banner: shown", Run(game, output, "click Pause", "wait 0.5", "show"));
        Assert.Contains("banner: hidden", Run(game, output, "click Resume", "wait 0.5", "show"));

        // The field is emptied so the shot meets only the Ads brick.
        BaseInstance<StageObjectManager>.Instance.Reset();
        FieldObject brick = Place("brick_ads", 3, 3, 1f);
        Vector3 at = brick.transform.position;
        string screen = Run(game, output, "touch 0 -380", "drag 0 0", "release 0 0", "wait 1");
        Assert.Contains("[ad] video shown", screen);
        // The video opens at the broken brick's position.
        Assert.Equal(at, BaseInstance<ShowUnityAds>.Instance.transform.position);
        // The video covers the whole screen: no tap or touch reaches the game until it ends.
        Assert.Equal("a video is open\na video is open\n", Run(game, output, "click Pause", "touch 0 -380"));
        Run(game, output, "ad skip", "wait 0.1");
        // Skipping removes the video object.
        Assert.Null(BaseInstance<ShowUnityAds>.Instance);
        // Once the video has closed, Pause works again.
        Assert.Contains("window Popup_IngameOption", Run(game, output, "wait 3", "click Pause", "wait 0.5", "show"));
    }
}
