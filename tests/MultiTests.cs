/*
 * These tests run a multiplayer quick game through the host's Game. The other player's messages
 * are injected with peer followed by JSON, and outgoing messages are read from PlayGamesPlatform's
 * RealTime.Sent. Messages use the _msgName, _packet and _strJson fields. Each test starts in the
 * lobby through QuickMatch and checks the step names, the multi timer label and the final state
 * after leaving.
 */
using System.IO;
using GooglePlayGames;
using Minebreaker.Host;
using Xunit;
using static TestGame;

// Multiplayer quick game through the host's Game: the other player speaks with `peer <json>`.
public class MultiTests
{
    // From the lobby (consent given, account made, tutorial seen), QUICK MATCH pressed.
    static Game QuickMatch(out StringWriter output)
    {
        // The lobby helper is given the name multi, and QuickMatch then waits one second after the
        // click, so every test begins in the multi setup step.
        Game game = TestGame.Lobby("multi", out output);
        Run(game, output, "click QuickMatch", "wait 1");
        return game;
    }

    [Fact]
    public void QuickGame_SendsReady_WaitsForThePeer_ThenPlaysOnTheSixtySecondTimer()
    {
        Game game = QuickMatch(out StringWriter output);
        Assert.Equal("StepMultiPlayEnter", Step());
        Assert.Equal(eGamePlayType.MultiScore, MonoSingleton<GameInfo>.Instance.GamePlayType);
        // Entering the game sends ready as packet 0 with an empty body. With no reply, the step is
        // still the same after 3 s.
        Assert.Contains("{\"_msgName\":\"ready\",\"_packet\":0,\"_strJson\":\"\"}", PlayGamesPlatform.Instance.RealTime.Sent);
        Run(game, output, "wait 3");
        Assert.Equal("StepMultiPlayEnter", Step());

        // After the peer's ready and one second, the timer shows 59. Twenty seconds later it shows
        // 39, one per second.
        string screen = Run(game, output, "peer {\"_msgName\":\"ready\"}", "wait 1", "show");
        Assert.Contains("step: StepUserInput", screen);
        Assert.Contains("LabelMultiTimer=59", screen);
        Assert.Contains("LabelMultiTimer=39", Run(game, output, "wait 20", "show"));
        // The room is left explicitly because this test stops in the middle of a game.
        MonoSingleton<MCGoogle>.Instance.LeaveRoom();
    }

    [Theory]
    [InlineData(5, "You win! 7 : 5")]
    [InlineData(9, "You lose... 7 : 9")]
    [InlineData(7, "Draw!")]
    public void TimeUp_SendsGameEnd_WaitsForTheOther_ThenTellsTheResult_AndClosingLeavesTheRoom(int other, string result)
    {
        Game game = QuickMatch(out StringWriter output);
        Run(game, output, "peer {\"_msgName\":\"ready\"}", "wait 1");
        // Our score is fixed at 7. The 62 s wait runs past the 60 s timer, so game end is sent
        // with 7 as its body.
        MonoSingleton<GameInfo>.Instance.PlayScore = 7;
        Run(game, output, "wait 62");
        Assert.Contains("{\"_msgName\":\"game end\",\"_packet\":1,\"_strJson\":\"7\"}", PlayGamesPlatform.Instance.RealTime.Sent);
        Assert.Equal("StepWaitOtherUserEnd", Step());

        // The peer's score goes in the body. Against 7, a 5 is a win, a 9 a loss and a 7 a draw.
        string shown = Run(game, output, "peer {\"_msgName\":\"game end\",\"_packet\":1,\"_strJson\":\"" + other + "\"}", "wait 1");
        Assert.Contains("[msgbox] " + result, shown);
        Assert.Equal("StepStageEnd", Step());

        // Two OKs close the result. Peer returning false afterwards shows messages are no longer
        // delivered to a room.
        string lobby = Run(game, output, "click OK", "click OK", "wait 1", "show");
        Assert.Contains("window Popup_Lobby", lobby);
        Assert.False(MonoSingleton<GameInfo>.Instance.IsMulti);
        Assert.False(PlayGamesPlatform.Peer("{\"_msgName\":\"ready\"}"));
    }

    [Fact]
    public void LevelFail_StopsTheTimer_AndTheNextGameCountsDownAgainAndEndsOnItsOwn()
    {
        Game game = QuickMatch(out StringWriter output);
        Run(game, output, "peer {\"_msgName\":\"ready\"}", "wait 1");
        // A brick with 100 HP in row 8 makes the shot's turn end in a level fail. The loop waits
        // up to 30 s for the wait-for-other step.
        Place("brick", 0, 8, 100f);
        Run(game, output, "touch 0 -380", "drag 0 0", "release 0 0");
        for (int i = 0; i < 60 && Step() != "StepWaitOtherUserEnd"; ++i)
            Run(game, output, "wait 0.5");
        // The timer value is read after the fail. It must be nonzero and unchanged 5 s later,
        // which shows the fail stopped it.
        string timer = Run(game, output, "show").Split("LabelMultiTimer=")[1].Split(' ')[0];
        Assert.NotEqual("0", timer);
        Assert.Contains("LabelMultiTimer=" + timer + " ", Run(game, output, "wait 5", "show"));

        // After this game is closed, a second quick match reaches the waiting room and restarts at
        // 59. The 62 s wait then ends that game on its own timer.
        Run(game, output, "peer {\"_msgName\":\"game end\",\"_packet\":1,\"_strJson\":\"3\"}", "wait 1", "click OK", "click OK", "wait 1");
        Assert.Contains("[google] waiting room", Run(game, output, "click QuickMatch", "wait 1", "peer {\"_msgName\":\"ready\"}", "wait 1"));
        Assert.Contains("LabelMultiTimer=59", Run(game, output, "show"));
        Run(game, output, "wait 62");
        Assert.Equal("StepWaitOtherUserEnd", Step());
        MonoSingleton<MCGoogle>.Instance.LeaveRoom();
    }

    [Fact]
    public void MultiExit_DuringSetup_GoesBackToTheLobby()
    {
        Game game = QuickMatch(out StringWriter output);
        Assert.Equal("StepMultiPlayEnter", Step());

        // A multi exit from the peer before its ready brings the player back to the lobby and
        // clears IsMulti.
        string screen = Run(game, output, "peer {\"_msgName\":\"multi exit\"}", "wait 1", "show");
        Assert.Equal("StepTitle", Step());
        Assert.Contains("window Popup_Lobby", screen);
        Assert.False(MonoSingleton<GameInfo>.Instance.IsMulti);
        Assert.False(PlayGamesPlatform.Peer("{\"_msgName\":\"ready\"}"));
    }
}
