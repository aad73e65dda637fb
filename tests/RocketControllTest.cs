/*
 * Steers the rocket with timed arrow-key taps under falling pieces and checks lives, sounds and
 * results. SteerUnder aims at the lowest matching piece still above the rocket. The tests cover
 * collecting stars to win and hitting three reds to lose. They also check that a spawner with one
 * prefab or with no rows does not hang, and that a key command with no time is rejected.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class RocketControllTest
{
    /// <summary>Steers under the lowest piece of that name still above the rocket until the game ends; a tap of
    /// 0.1 * sqrt(distance) s about gets there.</summary>
    static void SteerUnder(Play play, string piece)
    {
        for (int i = 0; i < 300 && play.Result == "none"; i++)
        {
            Vector3 rocket = GameObject.Find("rocket").transform.position;
            // Only pieces more than 0.8 above the rocket count, lowest first; with none, dx is 0
            // and the loop just waits.
            var target = Object.FindObjectsOfType<Transform>().Where(t => t.name == piece && t.position.y > rocket.y + 0.8f)
                .OrderBy(t => t.position.y).FirstOrDefault();
            float dx = target == null ? 0 : target.position.x - rocket.x;
            // Within 0.5 it waits; otherwise it taps for 0.1 * sqrt(|dx|) s, so dx 4 gives "0.20".
            play.Do(System.Math.Abs(dx) < 0.5f ? "wait 0.1"
                : $"key {(dx > 0 ? "RightArrow" : "LeftArrow")} {0.1f * System.MathF.Sqrt(System.Math.Abs(dx)):0.00}");
        }
    }

    [Fact]
    public void ARedPieceCostsALifeAndStarsCollectedBySteeringWin()
    {
        var play = new Play("RocketControll", 1);
        // Three stars win, set before any time passes.
        Play.Find<RocketControll>().needToCollect = 3;
        // Holding left for 0.6 s runs into a red piece: one badFX, a life lost and a silverPuff
        // spawned.
        play.Do("key LeftArrow 0.6", "wait 2.4");
        Assert.Equal(new[] { "badFX" }, play.Sounds);
        Assert.Equal(2, Play.Lives);
        Assert.NotNull(GameObject.Find("silverPuff(Clone)"));

        SteerUnder(play, "effect");
        Assert.Equal("WIN", play.Result);
        Assert.Equal(new[] { "Collected stars: 1", "Collected stars: 2", "Collected stars: 3", "END GAME GOOD" },
            play.Logs.Where(l => !l.StartsWith("die")));
        Assert.Equal(1, play.Sounds.Count(s => s == "badFX"));
        Assert.Null(GameObject.Find("rocket"));
        play.NoErrors();
    }

    [Fact]
    public async Task ASpawnerWithOneRowKeepsDroppingItAndOneWithNoRowsLetsTheGameGoOn()
    {
        var play = new Play("RocketControll", 1);
        var spawner = Play.Find<PlatformGO>();
        // Keeping only the first prefab, 3.2 s of play must finish within 10 real seconds and
        // leave three of its clones.
        spawner.platformPrefab = spawner.platformPrefab.Take(1).ToArray();
        var run = Task.Run(() => play.Do("wait 3.2"));
        Assert.Same(run, await Task.WhenAny(run, Task.Delay(10000))); // no hang
        Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "platformPrefab0(Clone)"));

        play = new Play("RocketControll", 1);
        // With no rows, 1 s of play must still return and no Rigidbody2D may exist.
        Play.Find<PlatformGO>().platformCount = 0;
        run = Task.Run(() => play.Do("wait 1"));
        Assert.Same(run, await Task.WhenAny(run, Task.Delay(10000)));
        Assert.Empty(Object.FindObjectsOfType<Rigidbody2D>());
        play.NoErrors();
    }

    [Fact]
    public void AKeyTypedWithoutItsTimeIsNotHeld()
    {
        var play = new Play("RocketControll", 1).Do("key LeftArrow", "wait 1");
        // The runner prints "bad command" and the rocket stays at x 0.
        Assert.Contains(play.Lines, l => l.EndsWith("bad command: key LeftArrow"));
        Assert.Equal(0, GameObject.Find("rocket").transform.position.x);
    }

    [Fact]
    public void TheThirdRedLosesAndTheSpawnerStops()
    {
        var play = new Play("RocketControll", 1);
        SteerUnder(play, "red");
        Assert.Equal("LOSE", play.Result);
        Assert.Equal(0, Play.Lives);
        Assert.Equal(3, play.Sounds.Count(s => s == "badFX"));
        Assert.Contains("END GAME BAD", play.Logs);
        // After the loss, 4.5 s lets the running round end; then ten more seconds must add no
        // bodies.
        play.Do("wait 4.5"); // the round of three rows going on ends
        int rows = Object.FindObjectsOfType<Rigidbody2D>().Length;
        play.Do("wait 10");
        Assert.Equal(rows, Object.FindObjectsOfType<Rigidbody2D>().Length);
        play.NoErrors();
    }
}
