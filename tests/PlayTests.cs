/*
 * These tests run the play loop through the host's Game, starting from the lobby and checking the
 * printed screen together with the state of StageObjectManager, BallManager and Info. Begin seeds
 * Random just before Start so the first row is the same on every run. Shoot sends a touch, a drag
 * and a release, and EndOfTurn waits in half-second steps until input is needed again or play has
 * left the turn loop. Many tests clear the field and Place objects at known columns, rows and HP.
 * Hp and Alive then read the results, where Alive means the object is still in ActiveObjects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Minebreaker.Host;
using UnityEngine;
using Xunit;
using static TestGame;

// The play loop run as a player would, through the host's Game: start from the lobby, aim, shoot, turns,
// special bricks, fail, continue, result and back to the lobby. Random is seeded for the rows.
public class PlayTests
{
    // From the lobby (consent given, account made, tutorial seen), START pressed: the first turn waits for input.
    static Game Begin(int seed, out StringWriter output, int telescopes = 0)
    {
        // The telescope count is set before Start so the aim line's reflections are already known
        // when the first turn begins.
        Game game = TestGame.Lobby("play", out output);
        MonoSingleton<ItemManager>.Instance.SetItem(eItem.telescope, telescopes, false);
        // Seeding right before Start fixes the first row that the level makes.
        Random.InitState(seed);
        Run(game, output, "click Start", "wait 1");
        return game;
    }

    // The finger on the launch line, dragged up to (x, y) and released there: the shot goes from (0, -330) to (x, y).
    static string Shoot(Game game, StringWriter output, float x, float y)
    {
        return Run(game, output, "touch 0 -300", "drag " + x + " " + y, "release " + x + " " + y);
    }

    // Runs until the next turn waits for input (or the game leaves the play steps).
    static string EndOfTurn(Game game, StringWriter output)
    {
        string screen = "";
        // The loop runs at most 60 half-second waits, which is 30 s. The returned text is every
        // screen printed on the way plus a final show.
        for (int i = 0; i < 60 && Step() != "StepUserInput" && Step() != "StepContinue" && Step() != "StepStageEnd"; ++i)
            screen += Run(game, output, "wait 0.5");
        return screen + Run(game, output, "show");
    }

    // An empty field, then objects put where the level's rows would put them, with a known HP and no drops.
    static void ClearField()
    {
        BaseInstance<StageObjectManager>.Instance.Reset();
    }

    static float Hp(FieldObject fo)
    {
        return fo.GetAttributeValue<float>(eObjectAttribute.hp);
    }

    static bool Alive(FieldObject fo)
    {
        // A broken object can still exist, so being alive is judged only by membership in
        // ActiveObjects.
        return BaseInstance<StageObjectManager>.Instance.ActiveObjects.Contains(fo.gameObject);
    }

    [Fact]
    public void Start_FromTheLobby_BringsTheFirstRowDownWithHpLabels_AndTheHud()
    {
        StringWriter output;
        Game game = Begin(1, out output);
        string screen = Run(game, output, "show");

        Assert.Contains("step: StepUserInput", screen);
        Assert.DoesNotContain("Popup_Lobby", screen);
        // The trailing space keeps level 1 from matching 10 or more.
        Assert.Contains("LabelCurrLevel=1 ", screen);
        Assert.Contains("LabelBallCount=1/100", screen);
        Assert.Contains("LabelPlayScore=0", screen);
        FieldObject[] row = BaseInstance<StageObjectManager>.Instance.ActiveObjects.Select(o => o.GetComponent<FieldObject>()).ToArray();
        Assert.NotEmpty(row);
        // The first row sits in row 1 at y 350, which is 450 − 100 × 1 by the formula checked
        // later.
        Assert.All(row, fo => Assert.Equal(1, fo._pt.y));
        Assert.All(row, fo => Assert.Equal(350f, fo.transform.position.y, 1));
        Assert.Contains(row, fo => fo.name == "brick");
        Assert.All(row.Where(fo => fo.name == "brick"), fo => Assert.Contains("object brick col " + fo._pt.x + " row 1 hp 1", screen));
    }

    [Fact]
    public void Shot_FliesTheDraggedWay_BouncesOffTheWall_ThenTheCharacterMovesAndTheRowsComeDown()
    {
        StringWriter output;
        Game game = Begin(2, out output, 1);

        // Aiming: the aim line shows while the finger is down, with one more reflection per telescope.
        string aim = Run(game, output, "touch 0 -300", "drag -300 -250", "wait 0.1", "show");
        // With one telescope, the aim line hits the left wall at x = −338 (hit type 1) and shows
        // one reflected segment. The third segment stays hidden.
        Assert.Contains("aim: (-338, ", aim);
        ShotLine line = BaseInstance<ShotDrag>.Instance._shotLine;
        Assert.True(line.gameObject.activeInHierarchy);
        Assert.True(line._goLines[0].gameObject.activeSelf);
        Assert.Equal(1, line._goLines[0]._hitType);
        Assert.Equal(-338f, line._goLines[0]._hitPos.x, 0);
        Assert.True(line._goLines[1].gameObject.activeSelf);
        Assert.False(line._goLines[2].gameObject.activeSelf);
        Run(game, output, "release -300 -250");
        Assert.False(line.gameObject.activeInHierarchy);
        Assert.Equal("StepProgress", Step());

        Ball ball = BaseInstance<BallManager>.Instance._activeBallList.Single();
        // From the origin (0, −330.3) to the release point (−300, −250), the direction is (−300,
        // 80.3). That has length about 310.6, giving a unit vector of about (−0.966, 0.259), which
        // the ball's up must match to 2 decimals.
        Vector3 dragged = new Vector3(-300f, -250f + 330.3f, 0f).normalized;
        Assert.Equal(dragged.x, ball.transform.up.x, 2);
        Assert.Equal(dragged.y, ball.transform.up.y, 2);

        var xs = new List<float>();
        float landed = float.NaN;
        // The x of the enabled ball is sampled every 0.034 s, up to 600 samples. The landing x is
        // taken from the first ball that enters the end list.
        while (Step() == "StepProgress" && xs.Count < 600)
        {
            Run(game, output, "wait 0.034");
            if (ball.enabled)
                xs.Add(ball.transform.position.x);
            if (float.IsNaN(landed) && BaseInstance<BallManager>.Instance._endBallList.Count > 0)
                landed = BaseInstance<BallManager>.Instance._endBallList[0].transform.position.x;
        }
        // The volley is over: the new row is made at row 0 above the old one, then all move down a row.
        FieldObject[] survivors = BaseInstance<StageObjectManager>.Instance.ActiveObjects.Select(go => go.GetComponent<FieldObject>()).Where(fo => fo._pt.y == 1).ToArray();
        Assert.Contains(BaseInstance<StageObjectManager>.Instance.ActiveObjects, go => go.GetComponent<FieldObject>()._pt.y == 0);
        Assert.All(xs, x => Assert.InRange(x, -338.1f, 338.1f));
        // The smallest sample must be at the −338 wall, and the next sample to its right shows a
        // bounce, not a stop.
        int wall = xs.IndexOf(xs.Min());
        Assert.Equal(-338f, xs[wall], 0);
        Assert.True(xs[wall + 1] > xs[wall]);

        string screen = EndOfTurn(game, output);
        Assert.Contains("step: StepUserInput", screen);
        Assert.Contains("LabelCurrLevel=2 ", screen);
        // The character and the shot origin both move to where the first ball landed.
        Assert.Equal(landed, BaseInstance<PlayerCharacter>.Instance.transform.position.x, 0);
        Assert.Equal(landed, BaseInstance<BallManager>.Instance._shotStartObject.transform.position.x, 0);
        Assert.NotEmpty(survivors);
        Assert.All(survivors, fo => Assert.Equal(2, fo._pt.y));
        // Every object's height follows 450 − 100 × row, for example 250 for row 2.
        Assert.All(BaseInstance<StageObjectManager>.Instance.ActiveObjects, go => Assert.Equal(450f - 100f * go.GetComponent<FieldObject>()._pt.y, go.transform.position.y, 1));
        Assert.Contains(BaseInstance<StageObjectManager>.Instance.ActiveObjects, go => go.GetComponent<FieldObject>()._pt.y == 1);
    }

    [Fact]
    public void ShortOrDownwardDrags_DoNotShoot()
    {
        StringWriter output;
        Game game = Begin(2, out output);

        // The aim starts straight up from the touch: pulled back to within ShotLineNeedLength of its start, it is too short.
        Run(game, output, "touch 0 -300", "drag 0 -320", "release 0 -320", "wait 0.5");
        Assert.Equal("StepUserInput", Step());
        // A drag from the touch point down to y −500 is below the start and must not fire.
        Run(game, output, "touch 0 -300", "drag 100 -500", "release 100 -500", "wait 0.5");
        Assert.Equal("StepUserInput", Step());
        Assert.Empty(BaseInstance<BallManager>.Instance._activeBallList);
        Assert.Contains("LabelBallCount=1/100", Run(game, output, "show"));
    }

    [Fact]
    public void BrokenBricks_Score_WithTheChainBonus_DropCoinsAndCash_AndAGetballAddsABallNextTurn()
    {
        StringWriter output;
        Game game = Begin(3, out output);
        ClearField();
        // Starting with 3 balls means the getball's extra ball shows as 4/100 at the end of the
        // turn.
        Info.BallCount = 3;
        // A column straight above the character: a getball, then three bricks worth 10, one hit each.
        FieldObject getball = Place("getball", 3, 4, 1f);
        FieldObject low = Place("brick", 3, 3, 1f);
        FieldObject mid = Place("brick", 3, 2, 1f);
        FieldObject top = Place("brick", 3, 1, 1f);
        // A max HP of 10 makes each brick worth 10 while a single hit still breaks it. The coin
        // and cash drops go on two different bricks so both totals can be checked.
        foreach (FieldObject fo in new[] { low, mid, top })
            fo.SetAttributeValue(eObjectAttribute.maxhp, 10f);
        low.SetAttributeValue(eObjectAttribute.coin, 2);
        mid.SetAttributeValue(eObjectAttribute.cash, 3);
        int coins = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin);
        int cash = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.cash);

        Shoot(game, output, 0f, -100f);
        string screen = Run(game, output, "wait 0.8", "show");
        Assert.False(Alive(getball));
        Assert.All(new[] { low, mid, top }, fo => Assert.Equal(0f, Hp(fo)));
        // Kills in a chain: 10, 10, then 10 + 10% (the bonus is (chain - 1) * 10% of the kills before).
        Assert.Equal(31, Info.PlayScore);
        Assert.Equal(3, Info.ChainCrush);
        Assert.Contains("label Chain: 3", screen);
        Assert.Contains("label AddScoreRate: Score +20%", screen);
        Assert.Contains("label Label: +11", screen);

        screen = EndOfTurn(game, output);
        Assert.Contains("LabelPlayScore=31", screen);
        Assert.Contains("LabelBallCount=4/100", screen);
        // The dropped coins and cash lie on the floor until the next volley comes back (one that breaks nothing).
        foreach (GameObject go in BaseInstance<StageObjectManager>.Instance.ActiveObjects)
        {
            go.GetComponent<FieldObject>().SetAttributeValue(eObjectAttribute.hp, 100f);
            go.GetComponent<FieldObject>().SetAttributeValue(eObjectAttribute.coin, 0);
            go.GetComponent<FieldObject>().SetAttributeValue(eObjectAttribute.cash, 0);
        }
        Shoot(game, output, -300f, -250f);
        screen = EndOfTurn(game, output) + Run(game, output, "wait 1", "show");
        // The 2 coins and 3 cash are added once the second volley returns.
        Assert.Equal(coins + 2, MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin));
        Assert.Equal(cash + 3, MonoSingleton<ItemManager>.Instance.ItemCount(eItem.cash));
        Assert.Contains("LabelGetCoin=" + (coins + 2), screen);
        Assert.Contains("LabelGetCash=" + (cash + 3), screen);
        // A turn without a kill ends the chain, and its label is hidden.
        Assert.Equal(0, Info.ChainCrush);
        Assert.DoesNotContain("label Chain:", Run(game, output, "show"));
    }

    [Fact]
    public void RecallButton_AndTheAutoRecall_EndALongVolley()
    {
        StringWriter output;
        Game game = Begin(4, out output);
        ClearField();
        // Twenty balls keep the volley in the air long enough to recall it mid-flight.
        Info.BallCount = 20;
        Shoot(game, output, -300f, -250f);
        Run(game, output, "wait 0.3");
        Assert.NotEmpty(BaseInstance<BallManager>.Instance._activeBallList);
        Run(game, output, "click ActiveBallCollect", "wait 0.5");
        Assert.Empty(BaseInstance<BallManager>.Instance._activeBallList);
        Assert.Contains("step: StepUserInput", Run(game, output, "wait 1", "show"));

        // No brick hit for CollectBallTime seconds while balls still fly: they are called back.
        Shoot(game, output, 300f, -250f);
        Run(game, output, "wait 1");
        Assert.NotEmpty(BaseInstance<BallManager>.Instance._activeBallList);
        // The idle time is set 0.1 s below CollectBallTime from StringData, so the following 0.5 s
        // wait crosses the threshold.
        Info.ElpasedTimeObjectDestroy = Singleton<XmlManager>.Instance.GetXml("StringData").GetFloat("CollectBallTime", "Data") - 0.1f;
        Run(game, output, "wait 0.5");
        Assert.Empty(BaseInstance<BallManager>.Instance._activeBallList);
        Assert.Contains("step: StepUserInput", Run(game, output, "wait 1", "show"));
    }

    [Fact]
    public void Brick2X_TakesTwoColumnsAndClearsWhatStandsBelow_Beem_DamagesItsRowOrColumn()
    {
        StringWriter output;
        Game game = Begin(5, out output);
        ClearField();
        // A 2X made in the new row (row 0) over the row that has not moved down yet.
        FieldObject under = Place("brick", 2, 1, 5f);
        FieldObject underRight = Place("brick", 3, 1, 5f);
        FieldObject beside = Place("brick", 4, 1, 5f);
        // The 2X is placed in row 0 at column 2 and, with size 2, covers columns 2 and 3. Within
        // 0.5 s the bricks under those columns in row 1 are gone, while column 4 stays.
        FieldObject x2 = Place("brick2x", 2, 0, 10f);
        Run(game, output, "wait 0.5");
        Assert.False(Alive(under) || Alive(underRight));
        Assert.True(Alive(beside));
        Assert.Equal(2, x2.Size);

        // Straight up the middle (column 3): the 2X, whose first column is 2, is hit; the Beem on the way fires twice.
        BrickBeem beem = (BrickBeem)Place("brick_beem", 3, 5, 1f);
        FieldObject left = Place("brick", 0, 5, 5f);
        FieldObject right = Place("brick", 6, 5, 5f);
        Shoot(game, output, 0f, -100f);
        string screen = EndOfTurn(game, output);
        Assert.Equal(9f, Hp(x2));
        Assert.Equal(1, x2._pt.y);
        Assert.Contains("object brick2x col 2 row 1 hp 9", screen);
        Assert.False(Alive(beem));
        // The Beem's direction is chosen when it is made. A horizontal one firing twice takes 2 HP
        // from each row neighbour (5 to 3), while a vertical one leaves them at 5.
        if (beem._type == BrickBeem.eType.Horizonal)
        {
            Assert.Equal(3f, Hp(left));
            Assert.Equal(3f, Hp(right));
        }
        else
        {
            Assert.Equal(5f, Hp(left));
            Assert.Equal(5f, Hp(right));
        }
        Assert.Equal(5f, Hp(beside));
    }

    [Fact]
    public void Bomb_DamagesItsNeighboursAndShakesTheField_RainbowBomb_StrikesBricksWithLightning()
    {
        StringWriter output;
        Game game = Begin(6, out output);
        // On a device whose decimal mark is a comma, the data's rates still hold.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            ClearField();
            // The bomb at (3, 3) hurts side and diagonal neighbours alike, taking each from 10 to
            // 2, and leaves column 0 in the same row untouched.
            Place("brick_bomb", 3, 3, 1f);
            FieldObject[] neighbours = { Place("brick", 2, 3, 10f), Place("brick", 4, 3, 10f), Place("brick", 3, 2, 10f), Place("brick", 2, 2, 10f), Place("brick", 4, 4, 10f) };
            FieldObject far = Place("brick", 0, 3, 10f);
            Shoot(game, output, 0f, -100f);
            Run(game, output, "wait 0.5");
            // The field-shaking EarthQuake animation must still be playing half a second after the
            // shot.
            Animation quake = BaseInstance<EarthQuake>.Instance.GetComponent<Animation>();
            Assert.True(quake.isPlaying);
            Assert.All(neighbours, fo => Assert.Equal(2f, Hp(fo)));
            Assert.Equal(10f, Hp(far));
            EndOfTurn(game, output);

            ClearField();
            FieldObject rainbow = Place("brick_rainbow", 3, 3, 1f);
            FieldObject[] struck = { Place("brick", 0, 1, 10f), Place("brick", 6, 2, 10f), Place("brick", 1, 6, 10f) };
            Shoot(game, output, 0f, -100f);
            int bolts = 0;
            // Frames in which any lightning bolt exists are counted, for up to 60 frames of 0.034
            // s. Each scattered brick loses half its 10 HP.
            for (int i = 0; i < 60 && Step() == "StepProgress"; ++i)
            {
                Run(game, output, "wait 0.034");
                bolts += Object.FindObjectsOfType<EffectLightningBolt>().Length > 0 ? 1 : 0;
            }
            Assert.True(bolts > 0);
            Assert.All(struck, fo => Assert.Equal(5f, Hp(fo)));
            Assert.Equal(0f, Hp(rainbow));
            Assert.Contains("step: StepUserInput", EndOfTurn(game, output));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AdsBrick_SpawnsItsVideoOffer_AndPlayGoesOnWhenItEnds()
    {
        StringWriter output;
        Game game = Begin(7, out output);
        ClearField();
        Place("brick_ads", 3, 3, 1f);
        string screen = Shoot(game, output, 0f, -100f) + Run(game, output, "wait 1");
        Assert.Contains("[ad] video shown", screen);
        // The ad object exists while the video plays and is gone after ad finish, and then the
        // turn ends normally.
        Assert.NotNull(BaseInstance<ShowUnityAds>.Instance);
        Run(game, output, "ad finish", "wait 0.1");
        Assert.Null(BaseInstance<ShowUnityAds>.Instance);
        Assert.Contains("step: StepUserInput", EndOfTurn(game, output));
    }

    [Fact]
    public void ARowOneStepFromTheBottomWarns_TheBottomFails_AndAWatchedVideoContinuesWithoutTheBottomRows()
    {
        StringWriter output;
        Game game = Begin(8, out output);
        ClearField();
        FieldObject lowest = Place("brick", 0, 7, 100f);
        FieldObject low = Place("brick", 1, 5, 100f);
        FieldObject mid = Place("brick", 2, 2, 100f);
        Shoot(game, output, 0f, -100f);
        EndOfTurn(game, output);
        // After one turn the brick placed in row 7 is in row 8, and a warning effect by the name
        // shown appears.
        Assert.Equal(8, lowest._pt.y);
        Assert.Contains(Object.FindObjectsOfType<Effect>(), e => e.name == "warning_dangerous_blick");

        Shoot(game, output, 0f, -100f);
        string screen = EndOfTurn(game, output);
        // The next turn ends the level. The brick at the bottom is removed, and the continue popup
        // offers a video with the AdsState label taken from UI text 1001010.
        Assert.Equal(eStageProgress.result, Info._progress);
        Assert.False(Alive(lowest));
        Assert.Contains("step: StepContinue", screen);
        Assert.Contains("window Popup_Continue", screen);
        Assert.Contains("button Video \"Watch video\"", screen);
        Assert.Contains("label AdsState: " + SlXmlMgr.Instance.GetUIText(1001010), screen);

        screen = Run(game, output, "click Video", "wait 0.5", "ad finish", "wait 1", "show");
        Assert.Contains("[ad] video shown", screen);
        Assert.Contains("step: StepUserInput", screen);
        Assert.DoesNotContain("Popup_Continue", screen);
        // After the watched video, the continue count is 1. Both other placed bricks are gone, and
        // everything left is in rows 1 to 2.
        Assert.Equal(1, Info.ContinueCount);
        Assert.False(Alive(low));
        Assert.False(Alive(mid));
        Assert.NotEmpty(BaseInstance<StageObjectManager>.Instance.ActiveObjects);
        Assert.All(BaseInstance<StageObjectManager>.Instance.ActiveObjects, go => Assert.InRange(go.GetComponent<FieldObject>()._pt.y, 1, 2));

        ClearField();
        FieldObject chosen = Place("brick", 3, 3, 10f), other = Place("brick", 4, 3, 10f);
        // Selecting the chosen brick's position with 4 takes it from 10 to 6. The brick in the
        // next column keeps its 10.
        SelectBlickDestroy.Select(new[] { chosen.transform.position }, 4f);
        Assert.Equal(6f, Hp(chosen));
        Assert.Equal(10f, Hp(other));
    }

    [Fact]
    public void ContinueCancelled_ShowsTheResult_KeepsTheBests_AndClosingItReturnsToTheLobbyForANewGame()
    {
        StringWriter output;
        Game game = Begin(9, out output);
        MonoSingleton<GameInfo>.Instance.gameData._nick = "Continue1"; // a name no other test ranks
        ClearField();
        // The row-8 brick makes the turn fail, and the 1-HP brick gives a score of 1. One turn has
        // passed, so the level reads 2.
        Place("brick", 0, 8, 100f);
        Place("brick", 3, 3, 1f);
        Shoot(game, output, 0f, -100f);
        string screen = EndOfTurn(game, output);
        Assert.Contains("window Popup_Continue", screen);

        screen = Run(game, output, "click Cancel", "wait 1", "show");
        Assert.Contains("step: StepStageEnd", screen);
        Assert.Contains("window Popup_Result", screen);
        Assert.Contains("label LabelCurrLevel: 2", screen);
        Assert.Contains("label LabelPlayScore: 1", screen);
        Assert.Contains("label LabelBestLevel: BEST 2", screen);
        Assert.Contains("label LabelBestScore: BEST 1", screen);
        Assert.Equal(2, Info.BestLevel);
        Assert.Equal(1, Info.BestScore);
        // The best level is also written into the GameSave preference as JSON.
        Assert.Contains("\"_bestLevel\":2", PlayerPrefs.GetString("GameSave"));
        // The high score service on localhost stores the entry under the Google ID and nickname.
        // Its answer starts with that key and the score 1.
        string ranked = MonoSingleton<MCGoogle>.Instance.GoogleID() + "_Continue1";
        using (var http = new System.Net.Http.HttpClient())
            Assert.StartsWith(ranked + "|1|", http.GetStringAsync("http://127.0.0.1:" + Services.HighScorePort + "/minebreaker/pipe-get/" + ranked).Result);

        screen = Run(game, output, "click OK", "wait 1", "show");
        Assert.Contains("step: StepTitle", screen);
        Assert.Contains("window Popup_Lobby", screen);
        // The lobby no longer shows the in-game level label.
        Assert.DoesNotContain("LabelCurrLevel", screen);

        // A new game starts from level 1, score 0 and one ball, with its first row in row 1.
        screen = Run(game, output, "click Start", "wait 1", "show");
        Assert.Contains("step: StepUserInput", screen);
        Assert.Contains("LabelCurrLevel=1 ", screen);
        Assert.Contains("LabelPlayScore=0", screen);
        Assert.Contains("LabelBallCount=1/100", screen);
        Assert.All(BaseInstance<StageObjectManager>.Instance.ActiveObjects, go => Assert.Equal(1, go.GetComponent<FieldObject>()._pt.y));
    }
}
