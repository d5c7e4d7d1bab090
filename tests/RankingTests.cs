using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using GooglePlayGames;
using Minebreaker.Host;
using Servers;
using Xunit;

// J40 (high scores, ranking popup) and J41 (Google leaderboard, achievements), run as the host runs the game:
// a fresh data folder, the intro to the lobby, games ended through the game's own StepStageEnd.
public class RankingTests : IDisposable
{
    readonly StringWriter _output = new StringWriter();
    readonly string _rankData;
    HighScoreServer _scores;
    string _rankUrl;
    string _sharedRankUrl;
    Game _game;

    public RankingTests()
    {
        TestGame.Reset(TestGame.NewData("rank"));
        // PlayGamesPlatform keeps a static instance. It is cleared so each test signs in anew.
        typeof(PlayGamesPlatform).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // This test's players share a high-score folder of their own, whatever their data folders.
        _rankData = Environment.GetEnvironmentVariable("MINEBREAKER_RANK_DATA");
        Environment.SetEnvironmentVariable("MINEBREAKER_RANK_DATA", TestGame.NewData("rank-scores"));
    }

    public void Dispose()
    {
        _scores.Stop();
        Environment.SetEnvironmentVariable("MINEBREAKER_RANK_DATA", _rankData);
        // The shared ranking URL is written back only if a test replaced it.
        if (_sharedRankUrl != null)
            Singleton<XmlManager>.Instance.GetXml("StringData").SetData("RankWebUrl", Static._data, _sharedRankUrl);
        TestGame.Reset(null);
    }

    // The player's way in: consent, Google sign-in, an account of this nick and nation (e.g. "Miner" of US, 1); then
    // the ranking setting points at this run's high-score server (started anew, as each run of the host starts it).
    void ToLobby(string nick = "Miner", string nation = "US")
    {
        _scores?.Stop();
        _scores = new HighScoreServer();
        _scores.Start(0);
        _rankUrl = _scores.BaseUrl + "lb/";
        _game = new Game(_output);
        _game.Start(Scenes.Intro);
        Run("wait 3", "toggle Terms", "toggle Privacy", "click OK", "wait 3", "click GoogleLogin", "wait 5", "type Nick " + nick, "click " + nation, "click Create", "wait 5");
        Assert.True(UnityEngine.Object.FindObjectOfType<Popup_Lobby>() != null, _output.ToString() + Minebreaker.Host.Screen.Show());
        // Only the first value read is kept. A second ToLobby in one test would otherwise take
        // this run's own URL as the one to restore.
        _sharedRankUrl = _sharedRankUrl ?? Singleton<XmlManager>.Instance.GetXml("StringData").GetString("RankWebUrl", Static._data);
        Singleton<XmlManager>.Instance.GetXml("StringData").SetData("RankWebUrl", Static._data, _rankUrl);
    }

    void Run(params string[] commands)
    {
        foreach (string command in commands)
            _game.Command(command);
    }

    // A game ends at this level and score: the step machine enters StepStageEnd; the result's OK leads back to the lobby.
    void EndGame(int level, long score)
    {
        MonoSingleton<GameInfo>.Instance.StageLevel = level;
        MonoSingleton<GameInfo>.Instance.PlayScore = score;
        // The level and score are set, then StepStageEnd is entered directly, without playing a
        // game.
        BaseInstance<StepManager>.Instance.OnNextStep("StepStageEnd");
        Run("wait 1", "click OK", "wait 1");
        Assert.True(UnityEngine.Object.FindObjectOfType<Popup_Lobby>() != null, _output.ToString());
    }

    void AddScore(string nameScoreNation)
    {
        // .Result waits for the reply, so the score is stored before the popup asks for the list.
        _ = new HttpClient().GetStringAsync(_rankUrl + "code/add/" + nameScoreNation).Result;
    }

    static string Row(UiRankSlot slot)
    {
        return slot._uiLabelRank.text + " " + slot._uiLabelNick.text + " " + slot._uiLabelScore.text + " " + slot._uiSpriteNation.spriteName;
    }

    [Fact]
    public void J40_RankingFromTheLobby_ListsBestFirst_WithTheOwnBestOnce()
    {
        ToLobby("Ann", "JP");   // another player, on a data folder of her own
        EndGame(5, 5000);
        // A new data folder gives a new player. The shared score folder from the variable keeps
        // Ann's score.
        TestGame.Reset(TestGame.NewData("rank"));
        ToLobby();
        AddScore("g3_Bob/2000/0");   // another player's score

        EndGame(4, 1200);
        EndGame(6, 3400);
        // Only the best of these three, 3400, is listed, and it appears once.
        EndGame(2, 900);
        Run("click Rank", "wait 1");

        HighScore popup = UnityEngine.Object.FindObjectOfType<HighScore>();
        string[] rows = popup._uiGrid.GetComponentsInChildren<UiRankSlot>().Select(Row).ToArray();
        // N0 follows the current culture's group separator, as the labels do.
        string own = "2 Miner " + 3400.ToString("N0") + " ui_icon_nation_us";
        Assert.Equal(new[] { "1 Ann " + 5000.ToString("N0") + " ui_icon_nation_jp", own, "3 Bob " + 2000.ToString("N0") + " ui_icon_nation_kr" }, rows);
        Assert.Equal(own, Row(popup._myRank));
        Assert.Contains("sprite Medal: ui_icon_ranking_gold", Minebreaker.Host.Screen.Show());
    }

    [Fact]
    public void J40_ServiceDown_ThePopupIsEmpty_AndTheGameGoesOn()
    {
        ToLobby();
        // The server stops after the lobby has pointed the ranking at it, so the requests below
        // find no service.
        _scores.Stop();

        EndGame(3, 700);
        Run("click Rank", "wait 1");

        HighScore popup = UnityEngine.Object.FindObjectOfType<HighScore>();
        Assert.Empty(popup._uiGrid.GetComponentsInChildren<UiRankSlot>());
        Assert.Equal("", popup._myRank._uiLabelNick.text);
        Run("click Close", "wait 1");
        Assert.Null(UnityEngine.Object.FindObjectOfType<HighScore>());
        EndGame(5, 800);
        // With the service down, the best still rises from 700 to 800 and no message box appears.
        Assert.Equal(800, MonoSingleton<GameInfo>.Instance.BestScore);
        Assert.DoesNotContain("[msgbox]", _output.ToString());
    }

    [Fact]
    public void J41_LeaderboardKeepsTheBestLevel_AchievementsReachedAreReported()
    {
        ToLobby();
        EndGame(12, 500);
        EndGame(7, 10500);
        Run("click Option", "wait 1", "click Leaderboards", "click Achievements");

        string output = _output.ToString();
        // The later level 7 does not replace 12. The "\r" is removed so the text matches with
        // either line ending.
        Assert.Contains("[google] leaderboards: leaderboard_best_level: 12\n", output.Replace("\r", ""));
        // Level 12 passes 10 and score 10500 passes 10000, so both achievements read 100%.
        Assert.Contains("[google] achievements: achievement_level_10: 100%, achievement_score_10000: 100%\n", output.Replace("\r", ""));
    }
}
