/*
 * Checks the brick prefab on the play field. Each test reaches the first turn through the TestGame
 * lobby helper, clears the StageObjectManager, and places one brick at a grid cell. The first test
 * shoots a volley at the brick and follows it through its death clip back into the memory pool,
 * with the score up by one. The second test checks the component children the prefab builds, then
 * kills the brick and follows its coin drops until the CollectManager gathers them.
 */
using System.IO;
using System.Linq;
using Minebreaker.Host;
using UnityEngine;
using Xunit;
using static TestGame;

// The play field's object prefabs, used as the game uses them: the host's Game walked into a first turn,
// the spawned row cleared, then one brick made by the StageObjectManager from its prefab.
public class StageObjectTests
{
    static Game Begin()
    {
        StringWriter output;
        Game game = TestGame.Lobby("objects", out output);
        Run(game, output, "click Start", "wait 2");
        Assert.Equal("StepUserInput", Step());
        // The reset comes after the step assertion, once the first turn has spawned its row, so
        // the field is cleared before the test places its own brick.
        BaseInstance<StageObjectManager>.Instance.Reset();
        return game;
    }

    static FieldObject MakeBrick(int x, int y)
    {
        StageObjectManager som = BaseInstance<StageObjectManager>.Instance;
        // GetPosPoint turns the column and row into a field position, and the same column and row
        // are passed again so the object keeps its grid cell.
        return som.CreateObject("brick", som.GetPosPoint(x, y), x, y);
    }

    [Fact]
    public void BrickHitByAShotBall_DiesThroughItsDeathClip_AndGoesBackToThePool()
    {
        Game game = Begin();
        FieldObject brick = MakeBrick(3, 2);
        Assert.Equal("1", brick._uiLabelHealth.text);
        long score = MonoSingleton<GameInfo>.Instance.PlayScore;

        // One shot: touch at y -300, drag to 0,0 and release there.
        foreach (string command in new[] { "touch 0 -300", "drag 0 0", "release 0 0" })
            game.Command(command);
        int frames = 0;
        // Frames run until HP drops below 1 or 60 frames pass. The cap ends the loop on a miss,
        // and the assertions below then fail.
        while (brick.GetAttributeValue<float>(eObjectAttribute.hp) >= 1f && frames++ < 60)
            game.Wait(Game.FrameTime);

        // Broken, it stays while its "death" clip plays; the clip's end event OnState("addobject") pools it.
        Assert.True(brick.gameObject.activeSelf);
        Assert.True(brick._ani["death"] != null && brick._ani.isPlaying);
        game.Wait(0.3f);
        Assert.False(brick.gameObject.activeSelf);
        Assert.DoesNotContain(brick.gameObject, BaseInstance<StageObjectManager>.Instance.ActiveObjects);
        Assert.Equal(score + 1, MonoSingleton<GameInfo>.Instance.PlayScore);
        Assert.Same(brick.gameObject, MonoSingleton<MemoryPoolManager>.Instance.Get<GameObject>("brick"));
    }

    [Fact]
    public void BrickComponentsComeFromTheirPrefabs_AndItsCoinsLandOnTheFloorAndAreCollected()
    {
        Game game = Begin();
        FieldObject brick = MakeBrick(2, 3);
        string[] parts = brick.GetComponentsInChildren<ObjectComponent>().Select(c => c.GetType().Name + " " + c.name).ToArray();
        // The order is that of GetComponentsInChildren: the root's own ObjectComponent first, then
        // the cloned children.
        Assert.Equal(new[] { "ObjectComponent maxhp", "ComponentHP Hp(Clone)", "ComponentCoin Coin(Clone)", "ComponentCash Cash(Clone)", "ComponentGameFail GameFail(Clone)" }, parts);

        ItemManager items = MonoSingleton<ItemManager>.Instance;
        int coins = items.ItemCount(eItem.coin);
        brick.SetAttributeValue(eObjectAttribute.coin, 25);
        brick.SetAttributeValue(eObjectAttribute.cash, 0);
        // 100 damage is far above the brick's HP, so it dies at once and drops the 25 coins set
        // above, with no cash.
        brick.Damage(100f);
        game.Wait(2f);
        GetCoinObject[] drops = Object.FindObjectsOfType<GetCoinObject>();
        Assert.Equal(new[] { "getcoinobject", "getcoinobject", "getcoinobject", "getcoinobject", "getcoinobject", "getcoinobject20" },
            drops.Select(d => d.name).OrderBy(n => n).ToArray());
        // After two seconds every drop rests at y -400, compared to one decimal place.
        Assert.All(drops, d => Assert.Equal(-400f, d.transform.position.y, 1));

        BaseInstance<CollectManager>.Instance.OnEnter();
        game.Wait(1f);
        Assert.Equal(coins + 25, items.ItemCount(eItem.coin));
        // Collected drops are not required to be destroyed; the test only asks that none remains
        // at an x above -1000.
        Assert.Empty(Object.FindObjectsOfType<GetCoinObject>().Where(d => d.transform.position.x > -1000f));
    }
}
