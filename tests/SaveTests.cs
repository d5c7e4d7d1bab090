using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minebreaker.Host;
using UnityEngine;
using Xunit;
using static TestGame;

// Saving, run as a player would through the host's Game: the game data kept across restarts (PlayerPrefs, else the
// Firebase replacement's file) and the game in progress offered again on the next start. A "restart" is a new Game
// on the same data folder, as a new run of the program. Random is seeded for the rows.
public class SaveTests
{
    // A fresh data folder with consent given, an account made and the tutorial seen.
    static string NewData()
    {
        string data = TestGame.NewData("save");
        // The data path is set before Presets so that the presets write into this folder.
        Application.persistentDataPath = data;
        TestGame.Presets();
        return data;
    }

    // A start of the program on the data folder, walked to the lobby.
    static Game Start(string data, out StringWriter output)
    {
        // Resetting onto the same folder stands for a new run of the program.
        TestGame.Reset(data);
        output = new StringWriter();
        Game game = TestGame.Open(output);
        Assert.Contains("window Popup_Lobby", Run(game, output, "wait 1", "click GoogleLogin", "wait 2", "show"));
        return game;
    }

    // A start on the data folder with Random seeded, START pressed.
    static Game StartPlaying(string data, int seed, out StringWriter output)
    {
        Game game = Start(data, out output);
        // The seed is set after the lobby, just before START, so the rows depend only on it.
        Random.InitState(seed);
        Run(game, output, "click Start", "wait 1");
        return game;
    }

    static void End()
    {
        TestGame.Reset(null);
    }

    // One shot straight up, then the game runs until the next turn waits for input (or the bricks reached the bottom).
    static void Turn(Game game, StringWriter output)
    {
        // The finger moves from the bottom straight up to (0, 0), so the shot goes straight up.
        Run(game, output, "touch 0 -380", "drag 0 0", "release 0 0", "wait 0.5");
        // The cap of 60 half-second waits keeps a stuck turn from hanging the test.
        for (int i = 0; i < 60 && Step() != "StepUserInput" && Step() != "StepContinue"; ++i)
            Run(game, output, "wait 0.5");
    }

    // Turns until the bricks reach the bottom; the continue offer is declined: the result popup is open.
    static string PlayToTheResult(Game game, StringWriter output)
    {
        // At most 20 turns are played. The loop stops once the continue offer appears.
        for (int turn = 0; turn < 20 && Step() != "StepContinue"; ++turn)
            Turn(game, output);
        string screen = Run(game, output, "click Cancel", "wait 2", "show");
        Assert.Contains("window Popup_Result", screen);
        return screen;
    }

    // Each brick (and ball pick-up) on the field: name, cell and HP.
    static List<string> Field()
    {
        // The list is sorted, so two fields compare equal whatever order ActiveObjects keeps.
        return BaseInstance<StageObjectManager>.Instance.ActiveObjects.Select(o => o.GetComponent<FieldObject>())
            .Where(fo => fo != null && fo.hasAttribute(eObjectAttribute.hp))
            .Select(fo => fo.name + " " + fo._pt.x + "," + fo._pt.y + " hp " + fo.GetAttributeValue<float>(eObjectAttribute.hp))
            .OrderBy(s => s).ToList();
    }

    [Fact]
    public void BestAndCash_KeptAcrossARestart_AndReadFromFirebaseWhenPlayerPrefsLostThem()
    {
        string data = NewData();
        try
        {
            StringWriter output;
            Game game = StartPlaying(data, 1, out output);
            PlayToTheResult(game, output);
            int coins = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin);
            // The free reward (a video watched to the end) gives cash and starts the reward's cool-down.
            Run(game, output, "click FreeReward", "wait 1", "ad finish", "wait 1", "click OK", "wait 2");
            int bestLevel = Info.BestLevel;
            long bestScore = Info.BestScore;
            // The saved cool-down must come back unchanged after the restart.
            long nextFreeAds = Info.FreeAdsTimes[0];
            Assert.True(bestLevel > 1 && bestScore > 0 && coins > 0);
            Assert.Equal(10, MonoSingleton<ItemManager>.Instance.ItemCount(eItem.cash));

            // Pass 0 reads the data from PlayerPrefs. Pass 1 reads the same values from the file.
            for (int pass = 0; pass < 2; ++pass)
            {
                // The second time PlayerPrefs has lost the game data: it comes from the Firebase replacement's file.
                if (pass == 1)
                    PlayerPrefs.DeleteKey("GameSave");
                game = Start(data, out output);
                Assert.Equal("Miner1", Info.gameData._nick);
                Assert.Equal(bestLevel, Info.BestLevel);
                Assert.Equal(bestScore, Info.BestScore);
                Assert.Equal(nextFreeAds, Info.FreeAdsTimes[0]);
                Assert.Equal(10, MonoSingleton<ItemManager>.Instance.ItemCount(eItem.cash));
            }
            Assert.Contains("LabelBestScore=BEST " + bestScore, Run(game, output, "click Start", "wait 1", "show"));

            // The run's coins are in the saved record (the game zeroes the running coin count at each play start).
            string record = null;
            // The assert right after relies on Load calling back before it returns.
            MonoSingleton<emFirebaseDatabase>.Instance.Load(MonoSingleton<MCGoogle>.Instance.GoogleID(), o => record = (string)o);
            Assert.Equal(coins, JsonUtility.FromJson<GameData>(record)._itemList.First(i => i._index == "coin")._count);
        }
        finally
        {
            End();
        }
    }

    // Two turns played (level 3), then the program ends; the next start, START pressed: the offer to go on is open.
    static Game QuitInLevel3AndStartAgain(out List<string> field, out long score, out int balls, out StringWriter output)
    {
        string data = NewData();
        Game game = StartPlaying(data, 3, out output);
        Turn(game, output);
        Turn(game, output);
        // Two turns from level 1 reach level 3.
        Assert.Equal(3, Info.StageLevel);
        field = Field();
        score = Info.PlayScore;
        balls = Info.BallCount;

        // The program starts again without the game having ended, so it is still in progress.
        game = Start(data, out output);
        string screen = Run(game, output, "click Start", "wait 1", "show");
        Assert.Contains("[msgbox] " + SlXmlMgr.Instance.GetUIText(1001038), screen);
        // The game waits in StepPlayEnter until the offer is answered.
        Assert.Contains("step: StepPlayEnter", screen);
        return game;
    }

    [Fact]
    public void GameInProgress_OkOnTheNextStart_BringsBackTheSameField()
    {
        try
        {
            List<string> field;
            long score;
            int balls;
            StringWriter output;
            Game game = QuitInLevel3AndStartAgain(out field, out score, out balls, out output);
            string screen = Run(game, output, "click OK", "wait 1", "show");
            Assert.Contains("step: StepUserInput", screen);
            Assert.Contains("LabelCurrLevel=3 ", screen);
            Assert.Equal(3, Info.StageLevel);
            Assert.Equal(score, Info.PlayScore);
            Assert.Equal(balls, Info.BallCount);
            // The field is the same objects, cells and HP as before the restart.
            Assert.Equal(field, Field());
        }
        finally
        {
            End();
        }
    }

    [Fact]
    public void GameInProgress_CancelOnTheNextStart_StartsAnewAtLevel1()
    {
        try
        {
            List<string> field;
            long score;
            int balls;
            StringWriter output;
            Game game = QuitInLevel3AndStartAgain(out field, out score, out balls, out output);
            string screen = Run(game, output, "click Cancel", "wait 2", "show");
            Assert.Contains("step: StepUserInput", screen);
            Assert.Contains("LabelCurrLevel=1 ", screen);
            Assert.Equal(0, Info.PlayScore);
            // Split(' ')[1] is "x,y", so an ending of ",1" means every object is on row 1 of a new
            // game.
            Assert.All(Field(), f => Assert.EndsWith(",1", f.Split(' ')[1]));
        }
        finally
        {
            End();
        }
    }

    [Fact]
    public void AfterAGameEnds_TheNextStartOffersNoResume()
    {
        string data = NewData();
        try
        {
            StringWriter output;
            Game game = StartPlaying(data, 5, out output);
            PlayToTheResult(game, output);
            // Closing the result ends the game, so nothing is left to resume.
            Run(game, output, "click OK", "wait 2");

            game = Start(data, out output);
            string screen = Run(game, output, "click Start", "wait 1", "show");
            Assert.DoesNotContain("[msgbox]", screen);
            Assert.Contains("step: StepUserInput", screen);
            Assert.Contains("LabelCurrLevel=1 ", screen);
        }
        finally
        {
            End();
        }
    }
}
