/*
 * Drives the shop, items, in-app goods, buffs and ball upgrade through the host's Game with text
 * commands, then checks ItemManager counts, Info values and the "show" screen text. ToLobby opens
 * a game on a data folder and either makes the account or signs in again. Play goes to the lobby
 * through TestGame.Lobby, seeds Random, sets the coin, cash and telescope counts and presses
 * Start. WaitStep then advances game time until the step machine is in the wanted step. Each test
 * ends with Reset(null) in finally, so the next test starts from a cleared game.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Minebreaker.Host;
using UnityEngine;
using Xunit;
using static TestGame;

// The shop, items, in-app purchases, buffs and the ball upgrade, run as a player would through the host's Game.
public class ShopTests
{
    // Starts the game on this data folder and walks to the lobby (the first start makes the account).
    static Game ToLobby(string data, StringWriter output, bool first)
    {
        // Reset comes before Open so the new game reads this folder; calling it again on the same
        // folder acts as a program restart.
        TestGame.Reset(data);
        Game game = TestGame.Open(output);
        // Only the first start walks consent, sign-in and nick entry; later starts find the
        // account and just sign in.
        if (first)
            Run(game, output, "wait 1", "toggle Terms", "toggle Privacy", "click OK", "wait 1", "click GoogleLogin", "wait 1",
                "type Nick Miner1", "click Create", "wait 2");
        else
            TestGame.SignIn(game, output);
        return game;
    }

    static int Count(eItem item)
    {
        return MonoSingleton<ItemManager>.Instance.ItemCount(item);
    }

    // From the lobby (account made, tutorial seen) with these items, Start pressed: the first turn waits for input.
    static Game Play(int coin, int cash, out StringWriter output, int telescope = 0)
    {
        Game game = TestGame.Lobby("shop", out output);
        // Seeding with 1 before Start keeps the first field the same on every run.
        Random.InitState(1);
        // The counts are set in the lobby, before Start, so the play begins with exactly these
        // amounts.
        MonoSingleton<ItemManager>.Instance.SetItem(eItem.coin, coin);
        MonoSingleton<ItemManager>.Instance.SetItem(eItem.cash, cash);
        MonoSingleton<ItemManager>.Instance.SetItem(eItem.telescope, telescope);
        Run(game, output, "click Start");
        WaitStep(game, output, "StepUserInput");
        return game;
    }

    static void WaitStep(Game game, StringWriter output, string step)
    {
        // Polls in 0.034 s frames, at most 600 times (about 20.4 s of game time); the Assert after
        // the loop fails clearly if the step never comes.
        for (int i = 0; i < 600 && Step() != step; ++i)
            Run(game, output, "wait 0.034");
        Assert.Equal(step, Step());
    }

    [Fact]
    public void Shop_OpensOnCash_BuysTelescopesWithCashUpToMax_RefusesWhenShort_AndKeepsThemAfterRestart()
    {
        string data = TestGame.NewData("shop");
        try
        {
            var output = new StringWriter();
            Game game = ToLobby(data, output, true);
            string screen = Run(game, output, "click Shop", "wait 0.5", "show");
            Assert.Contains("window Popup_Shop", screen);
            Assert.Contains("button Cash100", screen);
            Assert.DoesNotContain("BuyTelescope", screen);

            // TabItem leaves the cash tab, so Cash100 is gone; with no cash the purchase shows
            // message 1001008 and the telescope count stays 0.
            screen = Run(game, output, "click TabItem", "wait 0.1", "show", "click BuyTelescope", "wait 0.1", "click OK");
            Assert.DoesNotContain("button Cash100", screen);
            Assert.Contains("label SubTitle: Lv.0", screen);
            Assert.Contains(Msg(1001008), screen);
            Assert.Equal(0, Count(eItem.telescope));

            MonoSingleton<ItemManager>.Instance.SetItem(eItem.cash, 400);
            // The three purchases cost 50, 100 and 200, so 400 - 350 leaves 50 cash, and the third
            // reaches Lv.MAX, which disables the button.
            screen = Run(game, output, "click BuyTelescope", "wait 0.1", "click BuyTelescope", "wait 0.1", "click BuyTelescope", "wait 0.5", "show");
            Assert.Equal(3, Count(eItem.telescope));
            Assert.Equal(400 - 50 - 100 - 200, Count(eItem.cash));
            Assert.Contains("label SubTitle: Lv.MAX", screen);
            Assert.Contains("button BuyTelescope (disabled)", screen);
            Assert.Contains("label Cash: 50", screen);

            // A restart on the same folder must bring back the 3 telescopes and 50 cash from the
            // save.
            ToLobby(data, output, false);
            Assert.Equal(3, Count(eItem.telescope));
            Assert.Equal(50, Count(eItem.cash));
        }
        finally
        {
            Reset(null);
        }
    }

    [Fact]
    public void InappGoods_Unpaid_ShowTheFailMessageAndChangeNothing_PaidAddTheCash()
    {
        string data = TestGame.NewData("shop");
        try
        {
            var output = new StringWriter();
            Game game = ToLobby(data, output, true);
            string screen = Run(game, output, "click Shop", "wait 0.5", "click Cash550", "wait 0.1", "click OK", "show");
            Assert.Contains(Msg(EmIAP.MsgBuyFail), screen);
            Assert.Equal(0, Count(eItem.cash));

            // Before this call the purchase fails with MsgBuyFail and cash stays 0; after it the
            // next purchase is paid and adds 550.
            Billing.PayNextPurchase();
            screen = Run(game, output, "click Cash550", "wait 0.5", "show");
            Assert.DoesNotContain("[msgbox]", screen);
            Assert.Equal(550, Count(eItem.cash));
            Assert.Contains("label Cash: 550", screen);
        }
        finally
        {
            Reset(null);
        }
    }

    [Fact]
    public void BallUpgrade_SpendsCoinsAndRaisesLevelAndPower_SpeedToggleDoublesTheBallSpeed()
    {
        try
        {
            StringWriter output;
            Game game = Play(25, 0, out output);
            string screen = Run(game, output, "show");
            Assert.Contains("label BallLevel: Lv.1", screen);
            Assert.Contains("LabelBallTotalPower=1", screen);

            // The first upgrade costs 10 coins (25 to 15) and raises the level and power to 2; the
            // second click finds the button disabled and leaves the coins at 15.
            screen = Run(game, output, "click BallUpgrade", "wait 0.1", "show", "click BallUpgrade");
            Assert.Equal(15, Count(eItem.coin));
            Assert.Equal(2, Info.BallLevel);
            Assert.Contains("label BallLevel: Lv.2", screen);
            Assert.Contains("LabelBallTotalPower=2", screen);
            Assert.Contains("BallUpgrade is disabled", screen);

            screen = Run(game, output, "toggle BallSpeedRate", "wait 0.1", "show", "touch 0 -300", "drag 0 0", "release 0 0", "wait 0.034");
            Assert.Contains("label Speed: x2", screen);
            Ball ball = BaseInstance<BallManager>.Instance._activeBallList[0];
            Vector3 from = ball.transform.position;
            Run(game, output, "wait 0.034");
            // With the x2 toggle, one frame moves the ball 2 × _speed × FrameTime, compared to one
            // decimal place.
            Assert.Equal(2 * ball._speed * Game.FrameTime, Vector3.Distance(from, ball.transform.position), 1);
        }
        finally
        {
            Reset(null);
        }
    }

    [Fact]
    public void Buffs_SpendTheirCost_AddBalls_HammerABrick_RestoreTheChain_ShrinkTheBallsForTheirTurns()
    {
        try
        {
            StringWriter output;
            Game game = Play(10, 0, out output);
            // With 10 coins both buffs are refused with message 1001008, the coins stay at 10 and
            // the step stays StepUserInput.
            string screen = Run(game, output, "click BuffAddBall", "wait 0.1", "click OK", "click BuffBlockDestroy", "wait 0.1", "click OK");
            Assert.Equal(2, Regex.Matches(screen, Regex.Escape(Msg(1001008))).Count);
            Assert.Equal(10, Count(eItem.coin));
            Assert.Equal("StepUserInput", Step());

            MonoSingleton<ItemManager>.Instance.SetItem(eItem.coin, 200);
            MonoSingleton<ItemManager>.Instance.SetItem(eItem.cash, 20);
            Run(game, output, "click BuffAddBall");
            // Adding a ball costs 30 coins; at MaxBallCount the buff shows 1001009 and charges
            // nothing, so 170 remains.
            Assert.Equal(6, Info.BallCount);
            Info.BallCount = Info.MaxBallCount;
            screen = Run(game, output, "click BuffAddBall", "wait 0.1", "click OK");
            Assert.Contains(Msg(1001009), screen);
            Assert.Equal(170, Count(eItem.coin));
            Info.BallCount = 1;

            // The hammer costs 3 cash (20 to 17) and waits in StepUseItem until a brick's position
            // is touched; that brick is then deactivated.
            Run(game, output, "click BuffBlockDestroy");
            Assert.Equal("StepUseItem", Step());
            Assert.Equal(17, Count(eItem.cash));
            FieldObject brick = Object.FindObjectsOfType<Brick>()[0];
            Vector3 at = brick.transform.position;
            Run(game, output, "touch " + at.x + " " + at.y, "release " + at.x + " " + at.y);
            WaitStep(game, output, "StepUserInput");
            Assert.False(brick.gameObject.activeSelf);

            // The mini-ball buff costs 50 coins (170 to 120) and halves the size to 12 on the
            // balls in play.
            Run(game, output, "click BuffMiniBallSize", "touch 0 -300", "drag 0 0", "release 0 0", "wait 0.1");
            Assert.Equal(120, Count(eItem.coin));
            Assert.Equal(Info.BallSize, BaseInstance<BallManager>.Instance._activeBallList[0].transform.localScale.x);
            Assert.Equal(12f, Info.BallSize);

            // The turn breaks the chain: the next turn offers the restore.
            WaitStep(game, output, "StepObjectDown");
            // Setting 5 and then 0 during StepObjectDown stands for a turn that breaks a chain of
            // 5, so the next turn offers the restore.
            Info.ChainCrush = 5;
            Info.ChainCrush = 0;
            WaitStep(game, output, "StepUserInput");
            // The restore brings back 5 for 5 cash (17 to 12) and is disabled for a second use in
            // the same turn.
            Run(game, output, "click BuffCrushRestore");
            Assert.Equal(5, Info.ChainCrush);
            Assert.Equal(12, Count(eItem.cash));
            Assert.Contains("BuffCrushRestore is disabled", Run(game, output, "click BuffCrushRestore"));

            // The small size lasts these two turns; after them BallSize is 24 again.
            for (int turn = 0; turn < 2; ++turn)
            {
                Assert.Equal(12f, Info.BallSize);
                Run(game, output, "touch 0 -300", "drag 0 0", "release 0 0", "wait 0.1");
                WaitStep(game, output, "StepUserInput");
            }
            Assert.Equal(24f, Info.BallSize);
        }
        finally
        {
            Reset(null);
        }
    }

    [Fact]
    public void EachTelescope_AddsOneReflectionToTheAimLine()
    {
        try
        {
            // Each telescope count, 0 to 2, gets a fresh game; the drag aims the shot, and the
            // active line segments must number telescope + 1.
            for (int telescope = 0; telescope < 3; ++telescope)
            {
                StringWriter output;
                Game game = Play(0, 0, out output, telescope);
                Run(game, output, "touch 0 -300", "drag -100 -100", "wait 0.1");
                ShotLine line = BaseInstance<ShotDrag>.Instance._shotLine;
                Assert.Equal(telescope + 1, line._goLines.Count(l => l.gameObject.activeSelf));
            }
        }
        finally
        {
            Reset(null);
        }
    }
}
