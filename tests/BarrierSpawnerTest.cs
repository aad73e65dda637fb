using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BarrierSpawnerTest
{
    [Fact]
    public void BarriersOnBothSidesComeDownAndGoAtTheShadowOrFarBelowAndEachButtonAnimatesSixSecondsAfterTheLastBarrierOpposite()
    {
        // A barrier comes every 1.52 s, so the first one exists after 1.52 s.
        var play = new Play("BarrierSpawner", 1).Do("wait 1.52");
        var spawner = Play.Find<BarrierSpawner>();
        bool Animating(int i) => spawner.DirButtons[i].GetComponent<Animator>().enabled;
        float Alpha(int i) => spawner.DirButtons[i].GetComponent<SpriteRenderer>().color.a;
        var first = Play.Find<BarriersScript>().transform;
        int side = first.position.x < 0 ? 0 : 1;
        Assert.Equal(spawner.positions[side].transform.position, first.position);
        Assert.True(Animating(1 - side));
        Assert.False(Animating(side));

        // a barrier every 1.52 s: a button animates while a barrier came on the other side within six seconds,
        // and six seconds after the first barrier the button opposite it lights up
        var sides = new List<int> { side };
        // Half an interval puts every check midway between two spawns.
        play.Do("wait 0.76");
        for (int n = 0; n < 6; n++)
        {
            // At a check, the last four barriers came at most 3 × 1.52 + 0.76 = 5.32 s ago. The
            // fifth came 6.84 s ago, outside the six seconds.
            for (int b = 0; b < 2; b++) Assert.Equal(sides.TakeLast(4).Contains(1 - b), Animating(b));
            // At n = 4 the first barrier is 6.84 s old.
            if (n == 4) Assert.Equal((1f, 0.3f), (Alpha(1 - side), Alpha(side)));
            play.Do("wait 1.52");
            sides.Add(spawner.spawnPosition);
        }
        Assert.Contains(side, sides.Skip(1).Take(3)); // seed 1: a later barrier on the first's side kept its button on

        var seen = new Dictionary<Transform, Vector3>();
        for (int i = 0; i < 130; i++)
        {
            foreach (var b in Object.FindObjectsOfType<BarriersScript>())
            {
                // A barrier only ever moves down between samples.
                if (seen.TryGetValue(b.transform, out var before)) Assert.True(b.transform.position.y < before.y);
                seen[b.transform] = b.transform.position;
            }
            play.Do("wait 0.1");
        }
        // A destroyed Unity object compares equal to null, so these keys are the barriers removed.
        // Their values are where they were last seen.
        var gone = seen.Where(b => b.Key == null).Select(b => b.Value).ToList();
        Assert.Contains(gone, p => p.x < 0);
        Assert.Contains(gone, p => p.x > 0);
        // Left barriers go before falling below y = -2.4. Right ones go only once below y = -49.5.
        Assert.All(gone, p => Assert.True(p.x < 0 ? p.y > -2.4f : p.y < -49.5f));
        spawner.spawn = false;
        // After spawning stops, 6.1 s is past the six-second window, so neither button may still
        // animate.
        play.Do("wait 6.1");
        Assert.False(Animating(0) || Animating(1));
        play.NoErrors();
    }
}
