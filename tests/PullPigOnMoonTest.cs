/*
 * Plays the pig-on-the-moon game: twelve number faces, six of them coloured as holes. Each turn,
 * two dice offer different steps; clicking one moves the pig that many faces on, or drops it into
 * a hole. The loop picks a hole once, then avoids holes or takes the longer step. It ends on a win
 * with one fall and one life lost.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PullPigOnMoonTest
{
    [Fact]
    public void ThePigFallsIntoAHoleOnceThenIsLedPastTheHolesToWin()
    {
        var play = new Play("PullPigOnMoon", 1).Do("wait 0.1");
        var game = Play.Find<PullPigOnMoon>();
        var holes = Enumerable.Range(0, 12).Where(i => game.numberFaces[i].color == game.holeColor).ToList();
        Assert.Equal(6, holes.Count);
        int at = -1, falls = 0;
        // Engine time caps the loop at 100 s if the game never ends.
        while (!game.gameIsDead && Engine.time < 100)
        {
            play.Do("wait 0.1");
            if (!game.canClick) continue;
            play.Do("wait 0.6");
            var face = at < 0 ? game.numberFace0 : game.numberFaces[at];
            Assert.Equal(face.transform.position.x, game.pigTransform.position.x, 2);
            // Die child index k means k + 1 steps; from the start (at = -1), index 2 lands on face
            // 2.
            var steps = game.zaruri.Select(z => at + z.CurrentChildIndex + 1).ToArray();
            Assert.NotEqual(steps[0], steps[1]);
            Assert.False(holes.Contains(steps[0]) && holes.Contains(steps[1]));
            int hole = Array.FindIndex(steps, holes.Contains);
            // The first hole on offer is taken; later the other die is taken, and with no hole the
            // larger step.
            int pick = falls == 0 && hole >= 0 ? hole : hole >= 0 ? 1 - hole : steps[0] > steps[1] ? 0 : 1;
            play.Do("click zar" + pick);
            Assert.False(game.zaruri[pick].gameObject.activeInHierarchy);
            // A fall leaves the pig's position unchanged.
            if (pick == hole) falls++;
            else at = steps[pick];
        }
        Assert.Equal(1, falls);
        Assert.Single(play.Logs, "PIG FELL DOWN");
        Assert.Equal(2, game.lifeHUD.GetComponentsInChildren<SpriteRenderer>().Length);
        Assert.Equal(new[] { "bad", "good" }, play.Sounds.Where(s => s != "click").ToArray());
        Assert.Equal("END GAME GOOD", play.Logs[^2]);
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }
}
