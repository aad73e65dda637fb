/*
 * Checks the shared EduUtils pieces on their own, without a game scene: the Randomizer pool,
 * ObjectSequence, LifeHUD, MainGameScript.die, and the mouse and collider event systems. xUnit
 * makes a new instance for each test, so the constructor silences Engine.Output and calls
 * Engine.Reset before every test. Build creates cameras, boxes, circles, sequences and HUDs, while
 * Runner.Execute and Engine.Step drive input and physics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EduUtilsRules
{
    public EduUtilsRules()
    {
        Engine.Output = _ => { };
        Engine.Reset();
    }

    [Fact]
    public void RandomizerDrawsFromAPoolWithItsMaxIncluded()
    {
        // A fixed Random state makes the draws the same on every run.
        UnityEngine.Random.InitState(7);
        var pool = new Randomizer(2, 5);
        // Randomizer(2, 5) includes 5, so four draws without refill give each of 2, 3, 4 and 5
        // once.
        Assert.Equal(new[] { 2, 3, 4, 5 }, Enumerable.Range(0, 4).Select(_ => pool.getRandom(false)).OrderBy(v => v));
        Assert.False(pool.randomRule.hasNumbersLeft());
        // With the pool empty, getRandom(false) throws, while getRandom() with no argument still
        // returns a value from 2 to 5 and leaves the pool with numbers in it.
        Assert.Throws<InvalidOperationException>(() => pool.getRandom(false));
        Assert.InRange(pool.getRandom(), 2, 5);
        Assert.True(pool.randomRule.hasNumbersLeft());
        // After Reset, four more draws are again all different.
        pool.randomRule.Reset();
        Assert.Equal(4, Enumerable.Range(0, 4).Select(_ => pool.getRandom(false)).Distinct().Count());

        // Built from an array of three, the Randomizer draws the indexes 0, 1 and 2, each once.
        var indexes = new Randomizer(new GameObject[3], false);
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 3).Select(_ => indexes.getRandom()).OrderBy(v => v));

        // With the third argument true, 40 draws from 0 and 1 repeat both values, and the pool
        // never runs out.
        var repeating = new Randomizer(0, 1, true);
        var draws = Enumerable.Range(0, 40).Select(_ => repeating.getRandom(false)).ToList();
        Assert.True(draws.Count(v => v == 0) > 1 && draws.Count(v => v == 1) > 1);
        Assert.True(repeating.randomRule.hasNumbersLeft());
    }

    [Fact]
    public void ObjectSequenceShowsOnlyTheCurrentChildAndTellsTheIndex()
    {
        var sequence = Build.Seq("seq", null, 0, 0, 3);
        // 99 cannot be a valid index here, so the handler must overwrite it.
        uint told = 99;
        sequence.CurrentChildChanged += (s, index) => told = index;
        // Setting index 2 activates only the third child and raises CurrentChildChanged with 2.
        sequence.setCurrentChildIndex(2);
        Assert.Equal(new[] { false, false, true }, sequence.children.Select(c => c.activeSelf));
        Assert.Equal(2u, told);
        Assert.Same(sequence.children[2], sequence.CurrentChild);
    }

    [Fact]
    public void LifeHUDHidesAnIconPerLifeDownToZero()
    {
        var hud = Build.Lives(3);
        var icons = hud.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
        // Each decreaseLifes hides one icon and returns the lives left; once at zero it keeps
        // returning 0.
        Assert.Equal(2, hud.decreaseLifes());
        Assert.Equal(2, icons.Count(i => i.activeSelf));
        Assert.Equal(1, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
        Assert.DoesNotContain(icons, i => i.activeSelf);
    }

    [Fact]
    public void DieTellsWinOrLossOnceForEachWayOfSayingIt()
    {
        // Each way of calling die, with an int, a DEADTYPE, a LevelResult or a DieMessage, is
        // paired with the result it must set.
        var cases = new (Action<MainGameScript> die, LevelResult result)[]
        {
            (m => m.die(1), LevelResult.WIN), (m => m.die(0), LevelResult.LOSE),
            (m => m.die(DEADTYPE.WIN), LevelResult.WIN), (m => m.die(DEADTYPE.NORMAL), LevelResult.LOSE),
            (m => m.die(LevelResult.WIN), LevelResult.WIN), (m => m.die(LevelResult.LOSE), LevelResult.LOSE),
            (m => m.die(MainGameScript.DieMessage.GAME_COMPLETED), LevelResult.WIN),
            (m => m.die(MainGameScript.DieMessage.GAME_FAILED), LevelResult.LOSE),
        };
        foreach (var (die, result) in cases)
        {
            // Each case uses a new MainGameScript, so no earlier die call carries over.
            var game = new GameObject("game").AddComponent<MainGameScript>();
            Assert.False(game.gameIsDead);
            die(game);
            // A second die call asks for the opposite result, yet the first result must stand:
            // only the first call counts.
            game.die(result == LevelResult.WIN ? 0 : 1);
            Assert.True(game.gameIsDead);
            Assert.Equal(result, game.result);
        }
    }

    [Fact]
    public void MouseEventsReachTheHitObjectOrItsNearestParentWithHandlers()
    {
        var events = new List<string>();
        Build.Cam();
        var button = Build.Box("button", null, -3, 0);
        button.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => events.Add(target.name + " " + type);
        var sequence = Build.Seq("seq", null, 3, 0, 2, "part");
        foreach (var part in sequence.children) part.AddComponent<BoxCollider2D>();
        // The handler sits on the sequence parent while the colliders are on its parts, and it
        // logs the event type as a number.
        sequence.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += (target, type) => events.Add(target.name + " " + (int)type);

        Runner.Execute("click button");
        Runner.Execute("press seq/part0");
        Runner.Execute("at 0 4");
        Runner.Execute("release");
        // Pressing part0 and releasing away at (0, 4) yields a single seq event, of type 0, and no
        // click.
        Assert.Equal(new[] { "button DOWN", "button UP", "button CLICK", "seq 0" }, events);

        events.Clear();
        Runner.Execute("point seq/part0");
        Runner.Execute("wait 0.1");
        // Pointing raises nothing until captureMouseMouveEvents is set on the processor instance.
        Assert.Empty(events);
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        Runner.Execute("point button");
        Runner.Execute("wait 0.1");
        Runner.Execute("point seq/part0");
        Runner.Execute("wait 0.1");
        // With capture on, entering the button gives ENTER, and pointing at part0 gives seq type
        // 3.
        Assert.Equal(new[] { "button ENTER", "seq 3" }, events);

        events.Clear();
        button.GetComponent<BoxCollider2D>().enabled = false;
        Runner.Execute("click button");
        // With its collider disabled, the button receives no events from a click.
        Assert.Empty(events);
    }

    [Fact]
    public void ColliderEventSystemTellsEnterExitAndCollision()
    {
        var events = new List<string>();
        var sensor = Build.Circle("sensor", null, 0, 0, 0.5f, trigger: true);
        var system = sensor.AddComponent<ColliderEventSystem>();
        system.TriggerEntered += (t, other) => events.Add("enter " + other.name);
        system.TriggerExited += (t, other) => events.Add("exit " + other.name);
        system.ColliderEntered += (t, other) => events.Add("hit " + other.name);
        var rock = Build.Box("rock", null, 5, 0);

        rock.transform.position = Vector3.zero;
        // Each Engine.Step after a move reports the change: the rock entering the trigger, then
        // leaving it, and, once isTrigger is off, a collision.
        Engine.Step();
        rock.transform.position = new Vector3(5, 0);
        Engine.Step();
        sensor.GetComponent<CircleCollider2D>().isTrigger = false;
        rock.transform.position = Vector3.zero;
        Engine.Step();
        Assert.Equal(new[] { "enter rock", "exit rock", "hit rock" }, events);
    }
}
