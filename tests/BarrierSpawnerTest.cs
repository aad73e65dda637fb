using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BarrierSpawnerTest
{
    [Fact]
    public void BarriersOnBothSidesComeDownAndGoAtTheShadowOrFarBelowAndTheAnimationsStopAfterSixSeconds()
    {
        var play = new Play("BarrierSpawner", 1).Do("wait 1.52");
        var spawner = Play.Find<BarrierSpawner>();
        bool Animating(int i) => spawner.DirButtons[i].GetComponent<Animator>().enabled;
        var first = Play.Find<BarriersScript>().transform;
        int side = first.position.x < 0 ? 0 : 1;
        Assert.Equal(spawner.positions[side].transform.position, first.position);
        Assert.True(Animating(1 - side));
        Assert.False(Animating(side));

        play.Do("wait 6"); // six seconds after the first barrier, before the fifth comes at 7.60
        Assert.False(Animating(0) || Animating(1));

        var seen = new Dictionary<Transform, Vector3>();
        for (int i = 0; i < 130; i++)
        {
            foreach (var b in Object.FindObjectsOfType<BarriersScript>())
            {
                if (seen.TryGetValue(b.transform, out var before)) Assert.True(b.transform.position.y < before.y);
                seen[b.transform] = b.transform.position;
            }
            play.Do("wait 0.1");
        }
        var gone = seen.Where(b => b.Key == null).Select(b => b.Value).ToList();
        Assert.Contains(gone, p => p.x < 0);
        Assert.Contains(gone, p => p.x > 0);
        Assert.All(gone, p => Assert.True(p.x < 0 ? p.y > -2.4f : p.y < -49.5f));
        play.NoErrors();
    }
}
