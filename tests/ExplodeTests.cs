using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minebreaker.Host;
using UnityEngine;
using Xunit;
using static TestGame;

// The Explode manager of single play (its hunter and monsters) and the player character, run through the host's
// Game from the lobby's Start into the first turn, as a player would.
public class ExplodeTests
{
    static Game Begin()
    {
        StringWriter output;
        Game game = TestGame.Lobby("explode", out output);
        // A fixed seed keeps the hunter, the monster and the rows the same on each run.
        Random.InitState(13);
        game.Command("click Start");
        game.Command("wait 2");
        Assert.Equal("StepUserInput", Step());
        return game;
    }

    static string State(Character c)
    {
        return c._fsmMgr._currState._stateName;
    }

    // Runs frames until the condition holds (at most the given seconds of game time).
    static void Until(Game game, System.Func<bool> done, float seconds)
    {
        // The loop runs at most seconds / FrameTime frames. The assert after it fails the test if
        // the time ran out first.
        for (int i = 0; i < seconds / Game.FrameTime && !done(); ++i)
            game.Wait(Game.FrameTime);
        Assert.True(done());
    }

    [Fact]
    public void HunterPatrols_AttacksTheMonsterThatCameDown_KillsItForCoins_AndPatrolsAgain()
    {
        Game game = Begin();
        ExplodeManager mgr = BaseInstance<ExplodeManager>.Instance;
        ExplodeCharacter hunter = mgr._explodeCharacter;
        Assert.Equal("kark(Clone)", hunter.name);
        Assert.Equal(1, mgr.RemainHunterCount);

        var xs = new List<float>();
        // X is recorded only while patrolling, until a monster appears.
        Until(game, () => { if (State(hunter) == "patrol") xs.Add(hunter.transform.position.x); return mgr._explodeObject != null; }, 12f);
        Assert.InRange(xs.Min(), -300.01f, 300f);
        Assert.InRange(xs.Max(), -300f, 300.01f);
        // Coming within 1 of an end shows the hunter walked to an edge, not just near the middle.
        Assert.True(xs.Min() < -299f || xs.Max() > 299f);
        // The monster's appearance used up the level's one hunter count.
        Assert.Equal(0, mgr.RemainHunterCount);

        ExplodeObject monster = mgr._explodeObject;
        XmlBaseDoc xml = Singleton<XmlManager>.Instance.GetXml("ExplodeManager");
        int hp = xml.GetInt(monster.name, "Hp");
        // The drop is a quarter of the xml Coin value, truncated: Coin 10 gives 2.
        int drop = (int)(xml.GetInt(monster.name, "Coin") * 0.25f);
        Assert.Equal(hp, monster.GetField<int>("Hp"));
        Until(game, () => State(monster) != "appear", 1f);
        // The monster settles at y 520, checked to one decimal place.
        Assert.Equal(520f, monster.transform.position.y, 1);

        Until(game, () => State(hunter) == "attack", 5f);
        Until(game, () => monster.GetField<int>("Hp") < hp, 2f);
        // AttackPower is a float; the hit takes its truncated value.
        int power = (int)hunter.GetField<float>("AttackPower");
        Assert.Equal(hp - power, monster.GetField<int>("Hp"));
        Assert.Contains(Object.FindObjectsOfType<UILabel>(), l => l.text == "-" + power);

        int coins = MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin);
        Until(game, () => monster == null, 6f);
        Assert.Null(mgr._explodeObject);
        Assert.Equal("patrol", State(hunter));
        game.Wait(2f);
        Assert.Equal(drop, Object.FindObjectsOfType<GetCoinObject>().Sum(c => c.GetObjectCount()));
        // OnEnter collects the dropped coins into the item count.
        BaseInstance<CollectManager>.Instance.OnEnter();
        game.Wait(2f);
        Assert.Equal(coins + drop, MonoSingleton<ItemManager>.Instance.ItemCount(eItem.coin));

        // One monster per level: the next level (after a volley) refills the hunter count from the xml.
        foreach (string command in new[] { "touch 0 -300", "drag 0 0", "release 0 0" })
            game.Command(command);
        // After the volley, play reaches the next turn, on level 2.
        Until(game, () => BaseInstance<StepManager>.Instance.GetCurrStep().name == "StepUserInput", 15f);
        Assert.Equal(2, MonoSingleton<GameInfo>.Instance.StageLevel);
        Until(game, () => mgr.RemainHunterCount == xml.GetInt("tween stage level hunter count", "Data"), 11f);
    }

    [Fact]
    public void TouchingAMonster_HurtsIt()
    {
        Game game = Begin();
        ExplodeManager mgr = BaseInstance<ExplodeManager>.Instance;
        Until(game, () => mgr._explodeObject != null && State(mgr._explodeObject) != "appear", 12f);
        ExplodeObject monster = mgr._explodeObject;
        int hp = monster.GetField<int>("Hp");

        Vector3 p = monster.transform.position;
        game.Command("touch " + p.x + " " + p.y);
        game.Command("release " + p.x + " " + p.y);

        // A touch takes 3 Hp and puts the monster in its hit state.
        Assert.Equal(hp - 3, monster.GetField<int>("Hp"));
        Assert.Equal("hit", State(monster));
    }

    [Fact]
    public void PlayerCharacterThrowsOnAShot_AndTheHunterTalksInTurn()
    {
        Game game = Begin();
        Character player = BaseInstance<PlayerCharacter>.Instance.Char;
        Assert.Equal("josh(Clone)", player.name);
        // PlayerCharacter.OnEnter stops the player's own bubble (TalkToOneself.Stop; nothing calls Play).
        Assert.False(player.GetComponentInChildren<TalkToOneself>(true).enabled);

        foreach (string command in new[] { "touch 0 -300", "drag 0 0", "release 0 0" })
            game.Command(command);
        // The throw lasts under half a second, then the player is idle again.
        Assert.Equal("throw", State(player));
        game.Wait(0.5f);
        Assert.Equal("idle", State(player));

        // The hunter's bubble: hidden for startTime, shown with a line of the script for showTime, hidden again.
        TalkToOneself talk = BaseInstance<ExplodeManager>.Instance._explodeCharacter.GetComponentInChildren<TalkToOneself>();
        Until(game, () => talk._goTalk.activeSelf, 9f);
        // The hunter's script lines are UI texts 1300001 to 1300005.
        string[] lines = Enumerable.Range(1300001, 5).Select(id => SlXmlMgr.Instance.GetUIText(id)).ToArray();
        Assert.Contains(talk._uiLabel.text, lines);
        // The bubble is still up after 2.5 s and goes within the next second.
        game.Wait(2.5f);
        Assert.True(talk._goTalk.activeSelf);
        Until(game, () => !talk._goTalk.activeSelf, 1f);
        // The player's own bubble never shows.
        Assert.False(player.GetComponentInChildren<TalkToOneself>(true)._goTalk.activeSelf);
    }
}
