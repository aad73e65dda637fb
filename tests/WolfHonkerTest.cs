/*
 * Finds every wolf by clicking it twice, panning the camera for wolves past x 19.23. The game must
 * not end before the last wolf, then it logs "Found all wolfes" and wins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WolfHonkerTest
{
    [Fact]
    public void EveryWolfFoundWinsAndNotBeforeTheLast()
    {
        var play = new Play("WolfHonker", 1).Do("wait 0.5");
        var game = Play.Find<WolfHonker>();
        var wolves = game.wolfes.Select(w => w.name).ToList();
        foreach (var wolf in wolves)
        {
            float x = GameObject.Find(wolf).transform.position.x;
            // The camera sits at 0 or 19.23; for a far wolf, the pointer held at (8,0) for 5 s
            // moves it to 19.23.
            if (x > 19.23f && Camera.main.transform.position.x < 1) play.Do("at 8 0", "wait 5");
            Assert.Equal(x > 19.23f ? 19.23f : 0, Camera.main.transform.position.x, 2);
            play.Do("click " + wolf, "wait 0.3", "click " + wolf);
            // The dead-eye moves onto the wolf, and the first claxon line turns fully opaque.
            Assert.Equal(x, game.deadEye.position.x, 2);
            Assert.Equal(1f, game.claxonLines[0].GetComponent<SpriteRenderer>().color.a, 2);
            Assert.Equal("none", play.Result);
            play.Do("wait 2.5");
            Assert.Null(GameObject.Find(wolf));
        }
        play.Do("wait 0.1");
        // Each wolf gives one honk.
        Assert.Equal(wolves.Count, play.Sounds.Count(s => s == "honk"));
        Assert.Equal(new[] { "Found all wolfes", "die: WIN" }, play.Logs);
        play.NoErrors();
    }
}
