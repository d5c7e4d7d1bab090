/*
 * Drives the lobby and play-screen interface through Game commands and reads what each command
 * prints. Every test boots through Boot, which resets the engine onto a data folder, sets the
 * consent and account presets with the tutorial unseen, and signs in. A second Boot on the same
 * folder acts as a restart, which is how the tests show that option switches, language and
 * tutorial state are saved. Tests that change process-wide state undo it in a finally block: the
 * GamePrefManager instance, the language variable and the device battery level.
 */
using System.IO;
using System.Linq;
using Minebreaker.Host;
using UnityEngine;
using Xunit;
using static TestGame;

// Options, language, back key, message boxes, pause, tutorial, tooltip, battery and music, run as a player would
// through the host's Game.
public class UiTests
{
    // A start of the game on this data folder, signed in with consent and account given: the lobby.
    static Game Boot(string data, out StringWriter output)
    {
        // Pointing the persistent data path at the given folder means a later Boot with the same
        // folder reads back what this run saved.
        TestGame.Reset(data);
        // The tutorial is left unseen, so the first Start opens the tutorial popup. Playing marks
        // it seen afterwards to skip that popup.
        TestGame.Presets(tutorial: false);
        // A new process reads the switches and the language again.
        InstanceObject.InstanceDestroy(typeof(GamePrefManager));
        // A new SlXmlMgr makes the language text load again for this start, as it would in a new
        // process.
        new SlXmlMgr();
        output = new StringWriter();
        Game game = TestGame.Open(output);
        TestGame.SignIn(game, output);
        return game;
    }

    // A first start with the tutorial then marked seen, START pressed.
    static Game Playing(out StringWriter output)
    {
        Game game = Boot(NewData(), out output);
        // This is set after boot but before the Start click, so the click goes straight into play.
        PlayerPrefs.SetString("tutorial", "true");
        Run(game, output, "click Start", "wait 1");
        return game;
    }

    static string NewData()
    {
        return TestGame.NewData("ui");
    }

    static AudioSource Music()
    {
        return BaseInstance<BGMMain>.Instance._audioSource;
    }

    [Fact]
    public void OptionSwitches_FlipTheirBars_TakeEffect_AndAreKeptAcrossARestart()
    {
        // The finally block destroys GamePrefManager so the switches flipped here do not carry
        // into other tests in the same process.
        try
        {
            string data = NewData();
            StringWriter output;
            Game game = Boot(data, out output);
            string screen = Run(game, output, "click Option", "wait 0.5", "show");
            Assert.Contains("window Popup_Option", screen);
            Assert.Contains("label Id: " + MonoSingleton<MCGoogle>.Instance.GoogleID(), screen);
            Assert.Contains("scrollbar EffectSound 0", screen);
            Assert.Contains("sound: music bgm_main, effects UIPopOpen", screen);
            Assert.True(Music().isPlaying);
            Assert.False(MonoSingleton<GameInfo>.Instance.isLowOption);

            // Each click flips its switch's bar between 0 and 1. Every command's output is
            // collected, so the url and clipboard lines printed after show still land in the
            // screen text.
            screen = Run(game, output, "click EffectSound", "click BGM", "click LowEffect", "show", "click Rate", "click CopyId");
            Assert.Contains("scrollbar EffectSound 1", screen);
            Assert.Contains("scrollbar BGM 1", screen);
            Assert.Contains("scrollbar LowEffect 0", screen);
            Assert.Contains("sound: music none, effects none", screen);
            // Turning effects off sets NGUITools.soundVolume to 0, and turning BGM off stops the
            // music. The LowEffect bar is inverted: at 0, isLowOption is true.
            Assert.Equal(0f, NGUITools.soundVolume);
            Assert.False(Music().isPlaying);
            Assert.True(MonoSingleton<GameInfo>.Instance.isLowOption);
            Assert.Contains("[url] market://details?id=com.caldara.minebreaker", screen);
            Assert.Contains("[clipboard] " + MonoSingleton<MCGoogle>.Instance.GoogleID(), screen);

            // A restart on the same data folder; the same checks follow, so the switch values must
            // come back from what was saved.
            game = Boot(data, out output);
            screen = Run(game, output, "wait 1", "click Option", "wait 0.5", "show");
            Assert.Contains("scrollbar EffectSound 1", screen);
            Assert.Contains("scrollbar BGM 1", screen);
            Assert.Contains("scrollbar LowEffect 0", screen);
            Assert.Equal(0f, NGUITools.soundVolume);
            Assert.False(Music().isPlaying);
            Assert.True(MonoSingleton<GameInfo>.Instance.isLowOption);
        }
        finally
        {
            InstanceObject.InstanceDestroy(typeof(GamePrefManager));
        }
    }

    [Fact]
    public void OnAKoreanDevice_TheLobbyIsKorean_ChoosingALanguage_Asks_ReloadsThePlaySceneInIt_AndIsKept()
    {
        string data = NewData();
        try
        {
            // The variable sets the device language the game sees at boot, so the lobby starts in
            // Korean.
            System.Environment.SetEnvironmentVariable("MINEBREAKER_LANGUAGE", "Korean");
            StringWriter output;
            Game game = Boot(data, out output);
            Assert.Contains("button Start \"시작\"", Run(game, output, "show"));
            string screen = Run(game, output, "click Option", "wait 0.5", "click English", "wait 0.5");
            // Choosing English first shows confirmation message 1001037 and changes nothing until
            // OK is pressed.
            Assert.Contains(Msg(1001037), screen);
            screen = Run(game, output, "click OK", "wait 1", "show");
            // After OK, PlayScenes is loaded again with English labels and without the option
            // popup.
            Assert.Contains("[scene] PlayScenes", screen);
            Assert.Contains("button Start \"START\"", screen);
            Assert.DoesNotContain("Popup_Option", screen);

            // The variable still says Korean on this restart, so the English label shows that the
            // chosen language was saved.
            game = Boot(data, out output);
            Assert.Contains("button Option \"OPTIONS\"", Run(game, output, "wait 0.5", "show"));
        }
        finally
        {
            // Both the variable and the language are restored here, so later tests in the process
            // see English text.
            System.Environment.SetEnvironmentVariable("MINEBREAKER_LANGUAGE", null);
            SlXmlMgr.Instance.ChangeLanuage((int)emLanguage.Language_English);
        }
    }

    [Fact]
    public void BackKey_ClosesTheTopMessageBox_ThenThePopup_ThenAsksToQuit()
    {
        StringWriter output;
        Game game = Boot(NewData(), out output);
        // Choosing Korean puts a message box over the option popup, giving two layers for the back
        // key to close.
        Run(game, output, "click Option", "wait 0.5", "click Korean", "wait 0.5");
        Assert.Contains("window MsgBox", Run(game, output, "show"));

        // Each escape closes the topmost layer: first the message box, then the popup. With
        // nothing open, escape asks quit question 1001013.
        string screen = Run(game, output, "key escape", "wait 0.1", "show");
        Assert.DoesNotContain("window MsgBox", screen);
        Assert.Contains("window Popup_Option", screen);
        Assert.DoesNotContain("Popup_Option", Run(game, output, "key escape", "wait 0.1", "show"));
        Assert.Contains(Msg(1001013), Run(game, output, "key escape", "wait 0.1"));
        // Quit stays false while the question is open and turns true only on OK.
        Assert.False(game.Quit);
        Run(game, output, "click OK", "wait 0.1");
        Assert.True(game.Quit);
    }

    [Fact]
    public void AButtonUnderAnOpenPopup_TakesNoTap_UntilThePopupCloses()
    {
        StringWriter output;
        Game game = Boot(NewData(), out output);
        Run(game, output, "click Option", "wait 0.5");
        // While the option popup is open, a click on Start prints only that Start is covered, and
        // the step stays StepTitle.
        Assert.Equal("Start is covered\n", Run(game, output, "click Start", "wait 1"));
        Assert.Equal("StepTitle", Step());
        Run(game, output, "click Close", "wait 0.5", "click Start", "wait 1");
        Assert.Equal("StepUserInput", Step());
    }

    [Fact]
    public void MessageBoxCancel_KeepsTheGame_AndTheIndicatorHoldsTheBackKey()
    {
        StringWriter output;
        Game game = Boot(NewData(), out output);
        // While an indicator is shown, the back key opens no message box. It is shown and hidden
        // with this test as owner.
        Indicator.Show(true, this);
        Assert.DoesNotContain("[msgbox]", Run(game, output, "key escape", "wait 0.1"));
        Indicator.Show(false, this);

        Assert.Contains(Msg(1001013), Run(game, output, "key escape", "wait 0.1"));
        // Cancel closes the quit question and leaves Quit false.
        string screen = Run(game, output, "click Cancel", "wait 0.1", "show");
        Assert.DoesNotContain("window MsgBox", screen);
        Assert.False(game.Quit);
    }

    [Fact]
    public void FirstGame_ShowsTheTutorial_PagesStepForward_AndClosingIsRemembered()
    {
        string data = NewData();
        StringWriter output;
        Game game = Boot(data, out output);
        string screen = Run(game, output, "click Start", "wait 1", "show");
        Assert.Contains("window Popup_Tutorial", screen);
        Assert.Contains("label Page1: " + SlXmlMgr.Instance.GetUIText(1400120), screen);
        screen = Run(game, output, "click Next", "wait 0.1", "show");
        Assert.Contains("label Page2: " + SlXmlMgr.Instance.GetUIText(1400121), screen);
        Assert.DoesNotContain("Page1", screen);
        Assert.DoesNotContain("Popup_Tutorial", Run(game, output, "click Close", "wait 0.1", "show"));
        // Closing the tutorial stores "true", which the restart below reads.
        Assert.Equal("true", PlayerPrefs.GetString("tutorial"));

        game = Boot(data, out output);
        screen = Run(game, output, "click Start", "wait 1");
        // On the restart, message 1001038 may appear after Start; Cancel dismisses it, and the
        // test accepts either path.
        if (screen.Contains(Msg(1001038)))
            screen = Run(game, output, "click Cancel", "wait 1");
        screen += Run(game, output, "show");
        Assert.Equal("StepUserInput", Step());
        Assert.DoesNotContain("Popup_Tutorial", screen);
    }

    [Fact]
    public void Pause_StopsTime_ClosingResumes_GiveUpReturnsToTheLobby()
    {
        StringWriter output;
        Game game = Playing(out output);
        Assert.Equal("StepUserInput", Step());

        Assert.Contains("window Popup_IngameOption", Run(game, output, "click Pause", "wait 0.1", "show"));
        // While the pause popup is open, time is stopped at scale 0.
        Assert.Equal(0f, Time.timeScale);
        // The popup takes the touch: no volley is thrown while it is open.
        Run(game, output, "touch 0 -300", "drag -300 -250", "release -300 -250", "wait 2");
        // After two seconds of input under the popup, no turn has begun, so the step is unchanged.
        Assert.Equal("StepUserInput", Step());

        Assert.DoesNotContain("Popup_IngameOption", Run(game, output, "click Resume", "wait 0.1", "show"));
        Assert.Equal(1f, Time.timeScale);

        // During play, escape opens the same pause popup rather than the quit question.
        Assert.Contains("window Popup_IngameOption", Run(game, output, "key escape", "wait 0.1", "show"));
        string screen = Run(game, output, "click GiveUp", "wait 0.5", "show");
        // Giving up leaves play for StepTitle with the lobby popup, and the time scale is back at
        // 1.
        Assert.Equal("StepTitle", Step());
        Assert.Contains("window Popup_Lobby", screen);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ToolTip_OpensAndCloses()
    {
        StringWriter output;
        Game game = Playing(out output);
        string screen = Run(game, output, "click ToolTip", "wait 0.1", "show");
        Assert.Contains("window Popup_ToolTip", screen);
        Assert.Contains(SlXmlMgr.Instance.GetUIText(1400150), screen);
        Run(game, output, "click Close", "wait 0.1");
        // StartsWith lets the match include any suffix on the instance name.
        Assert.Empty(Object.FindObjectsOfType<BasePopup>().Where(p => p.name.StartsWith("Popup_ToolTip")));
    }

    [Fact]
    public void LowBattery_WarnsAt10AndAgainAt5_ThenNotUntilItRisesAbove10()
    {
        StringWriter output;
        Game game = Boot(NewData(), out output);
        try
        {
            string warning = Msg(1001021);
            // At 9 the warning appears within the 31 seconds and escape closes it. A fall to 8
            // gives no second warning, while 4 warns again. Below that, 3 and 7 stay silent. A
            // rise to 50 re-arms the warning, so 9 warns once more.
            Assert.Contains(warning, Run(game, output, "battery 9", "wait 31", "key escape"));
            Assert.DoesNotContain(warning, Run(game, output, "battery 8", "wait 31"));
            Assert.Contains(warning, Run(game, output, "key escape", "battery 4", "wait 31", "key escape"));
            Assert.DoesNotContain(warning, Run(game, output, "battery 3", "wait 31", "battery 7", "wait 31"));
            Assert.DoesNotContain(warning, Run(game, output, "battery 50", "wait 31"));
            Assert.Contains(warning, Run(game, output, "battery 9", "wait 31"));
        }
        finally
        {
            // The device battery is put back to 100 so later tests do not start with a low level.
            AndroidJavaObject.Device["battery"] = 100;
        }
    }

    [Fact]
    public void Music_AndEffectSounds_FollowTheSwitches()
    {
        try
        {
            StringWriter output;
            Game game = Boot(NewData(), out output);
            Assert.StartsWith("bgm_main", Music().clip.name);
            Assert.True(Music().isPlaying);

            Run(game, output, "click Option", "wait 0.5");
            AudioSource effects = GameObject.Find("NGUI Sound").GetComponent<AudioSource>();
            // Opening the option popup plays UIPopOpen on the NGUI Sound source. Once effects are
            // off, Close plays nothing, so that last one-shot stays UIPopOpen.
            Assert.StartsWith("UIPopOpen", effects.lastOneShot.name);
            Run(game, output, "click EffectSound", "click Close", "wait 0.1", "show");
            Assert.StartsWith("UIPopOpen", effects.lastOneShot.name);

            AudioSource playMusic = BaseInstance<BGMSub>.Instance._audioSource;
            Assert.False(playMusic.isPlaying);
            // Marking the tutorial seen sends Start straight into play.
            PlayerPrefs.SetString("tutorial", "true");
            // Effect sounds are off: only the music, the lobby's and the game's, is heard.
            Assert.Contains("sound: music bgm_main bgm_play, effects none", Run(game, output, "click Start", "wait 1", "show"));
            Assert.StartsWith("bgm_play", playMusic.clip.name);
            Assert.True(playMusic.isPlaying);
            // In the pause popup, BGM off stops the lobby music and the EffectSound click turns
            // effects back on. BGM on plus Resume then restarts the music, and UIPopClose is heard
            // because effects are on again.
            Run(game, output, "click Pause", "wait 0.1", "click BGM", "click EffectSound");
            Assert.False(Music().isPlaying);
            Run(game, output, "click BGM", "click Resume", "wait 0.1");
            Assert.True(Music().isPlaying);
            Assert.StartsWith("UIPopClose", effects.lastOneShot.name);

            // A music clip loaded before reaches its callback too; the game's music going leaves the lobby's.
            AudioClip cached = null;
            // bgm_main has already been loaded here, and GetClip still calls the callback with the
            // clip.
            BaseInstance<SoundManager>.Instance.GetClip("bgm_main", o => cached = (AudioClip)o);
            Assert.StartsWith("bgm_main", cached.name);
            // Destroying takes effect within the next frame, so the instance is checked after a
            // wait.
            Object.Destroy(BaseInstance<BGMSub>.Instance.gameObject);
            Run(game, output, "wait 0.1");
            Assert.Null(BaseInstance<BGMSub>.Instance);
            Assert.NotNull(BaseInstance<BGMMain>.Instance);
        }
        finally
        {
            InstanceObject.InstanceDestroy(typeof(GamePrefManager));
        }
    }
}
