/*
 * These tests drive single gameplay parts directly by stepping EngineLoop.Tick by hand instead of
 * going through the host's Game. They cover ObjectMove's timed straight and Bezier moves with
 * their callbacks, nuValue parsing, subtraction and comparison, EffectCollisionCheck's per-frame
 * sweep against a tagged collider, and MemoryPoolManager's keyed release and get. Each test that
 * relies on ticks calls EngineLoop.Reset before it builds any objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GamePlayPartsTests
{
    /// <summary>
    /// The mover is parented with worldPositionStays false, so its local and world positions differ
    /// by parentPos. The tests use this difference to tell a local move from a world move.
    /// </summary>
    private static ObjectMove MakeMover(Vector3 parentPos)
    {
        Transform parent = new GameObject("parent").transform;
        parent.position = parentPos;
        GameObject go = new GameObject("mover");
        go.transform.SetParent(parent, false);
        return go.AddComponent<ObjectMove>();
    }

    [Fact]
    public void ObjectMove_WorldMove_ReachesTheEndOnTime_AndCallsBackOnceWithItsParameter()
    {
        EngineLoop.Reset();
        ObjectMove move = MakeMover(new Vector3(100, 0, 0));
        List<object> calls = new List<object>();
        object param = new object();
        // IsLocal is set after Move and before the first Tick. The checks then read
        // transform.position, so the 0 to 10 path is expected in world space even though the
        // parent sits at x=100.
        move.Move(Vector3.zero, new Vector3(10, 0, 0), 1f, o => calls.Add(o), param);
        move.IsLocal = false;

        // Two ticks of 0.25 s are half of the 1 s duration, so x is halfway from 0 to 10, which is
        // 5 (compared to 3 decimals). The callback has not fired yet.
        EngineLoop.Tick(0.25f);
        EngineLoop.Tick(0.25f);
        Assert.Equal(5f, move.transform.position.x, 3);
        Assert.Empty(calls);

        // The ticks now total 1.3 s, past the duration. The position must land exactly on the end
        // point, and the callback must have run once with param, not once per late tick.
        EngineLoop.Tick(0.25f);
        EngineLoop.Tick(0.3f);
        EngineLoop.Tick(0.25f);
        Assert.Equal(new Vector3(10, 0, 0), move.transform.position);
        Assert.Equal(new[] { param }, calls);
    }

    [Fact]
    public void ObjectMove_LocalBezierMove_EndsAtTheLocalEnd_AndStopCancelsTheCallback()
    {
        EngineLoop.Reset();
        ObjectMove move = MakeMover(new Vector3(100, 0, 0));
        int calls = 0;
        move.BezierMove(Vector3.zero, Vector3.zero, new Vector3(0, 40, 0), 0.5f, o => calls++, null);

        EngineLoop.Tick(0.25f);
        Assert.Equal(new Vector3(0, 20, 0), move.transform.localPosition);
        EngineLoop.Tick(0.25f);
        EngineLoop.Tick(0.25f);
        // After the full 0.5 s plus one extra tick, the local position is back at zero and the
        // world position equals the parent's (100, 0, 0). This shows the Bezier move ran in local
        // space.
        Assert.Equal(Vector3.zero, move.transform.localPosition);
        Assert.Equal(new Vector3(100, 0, 0), move.transform.position);
        Assert.Equal(1, calls);

        // Stop is called halfway through a second move. The later 0.5 s tick runs past that move's
        // end, yet the count stays at 1.
        move.Move(Vector3.zero, Vector3.one, 0.5f, o => calls++, null);
        EngineLoop.Tick(0.25f);
        move.Stop();
        EngineLoop.Tick(0.5f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void NuValue_ReadsANegative_ComparesEveryDigitGroup_AndSubtractsToZero()
    {
        // Parsing keeps the minus sign, and the printed form uses the unit suffix as it stands.
        Assert.Equal("-1.5A", new nuValue("-1500").ToString());
        Assert.Equal("0", (new nuValue("1500") - new nuValue("1500")).ToString());
        // The 1500 and 1600 pair differ only in the hundreds, so these checks need each digit
        // group compared, not just the leading one.
        Assert.False(new nuValue("1500") >= new nuValue("1600"));
        Assert.True(new nuValue("1500") <= new nuValue("1500"));
        Assert.False(new nuValue("1600") <= new nuValue("1500"));
    }

    [Fact]
    public void EffectCollisionCheck_CastsOverEachFramesMove_NotTheWholeWay()
    {
        EngineLoop.Reset();
        GameObject brick = new GameObject("brick");
        brick.tag = "brick";
        brick.layer = 8;
        brick.transform.position = new Vector3(0, 200, 0);
        brick.AddComponent<BoxCollider>().size = new Vector3(100, 100, 100);
        // The brick's 100-unit box spans y 150 to 250. Its tag matches _collisionTags, and layer 8
        // is set on the collider's object.
        EffectCollisionCheck check = new GameObject("effect").AddComponent<EffectCollisionCheck>();
        check._collisionTags = new[] { "brick" };
        List<object> hits = new List<object>();
        check.Callback = o => hits.Add(o);
        // Reset is called after Callback and the tags are set, so checking starts from the
        // effect's current position.
        check.Reset();
        // Ten frames of 10 units each bring the effect to y = 100 without any hit. The single
        // 45-unit step that follows, to y 145, must produce exactly one hit.
        for (int y = 10; y <= 100; y += 10)
        {
            check.transform.localPosition = new Vector3(0, y, 0);
            EngineLoop.Tick(0.1f);
        }
        Assert.Empty(hits);

        check.transform.localPosition = new Vector3(0, 145, 0);
        EngineLoop.Tick(0.1f);
        Assert.Single(hits);
    }

    [Fact]
    public void MemoryPoolManager_GetGivesBackAReleasedObject_OnlyUnderItsKey()
    {
        // The quitting flag is set to false before Instance is read, because the test needs a live
        // pool singleton.
        MonoInstanceObject.ApplicationIsQuitting = false;
        GameObject ball = new GameObject("ball");
        MemoryPoolManager pool = MonoSingleton<MemoryPoolManager>.Instance;
        // Get on a key that was never released returns null rather than creating an object.
        Assert.Null(pool.Get<GameObject>("test ball"));

        // The same object is released twice under one key. The later Gets show it comes back once
        // and only under that key, and the second Get on the key is null.
        pool.Release("test ball", ball);
        pool.Release("test ball", ball);
        Assert.Null(pool.Get<GameObject>("test brick"));
        Assert.Same(ball, pool.Get<GameObject>("test ball"));
        Assert.Null(pool.Get<GameObject>("test ball"));
    }
}
