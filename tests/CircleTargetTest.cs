/*
 * Throws at the CircleTarget game by moving the target circle and charging a throw with a press
 * and a release. A first throw is a miss and hits neither tup nor pogo. Then, with toAsk set to 2,
 * each round aims at the current places of tup and pogo, expecting one END LEVEL GOOD per round
 * and WIN at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CircleTargetTest
{
    [Fact]
    public void AMissCountsNothingAndAimedThrowsWinTwoRounds()
    {
        var play = new Play("CircleTarget", 1).Do("wait 0.1");
        var game = Play.Find<CircleTarget>();
        var popcorn = Play.Find<PopcornCollision>();
        game.toAsk = 2;
        play.Do("at -3 -2.5", "wait 0.1");
        // The target circle sits exactly at the pointer.
        Assert.Equal(new Vector3(-3, -2.5f, 0), game.targetCircle.transform.position);
        play.Do("press targetCircle", "wait 0.1", "release", "wait 3.2");
        // The missed throw sets neither hit flag and plays only a click.
        Assert.False(popcorn.tupHit || popcorn.pogoHit);
        Assert.Equal(new[] { "click" }, play.Sounds);

        for (int round = 1; round <= 2; round++)
        {
            // The round number is logged as a line one character long.
            Assert.Equal(round.ToString(), play.Logs.Last(l => l.Length == 1));
            foreach (var who in new[] { game.tup, game.pogo })
            {
                Vector3 p = who.CurrentChild.transform.position;
                // low places: a short charge from the lower half; high ones: a full charge from the upper half
                play.Do($"at {p.x} {p.y + 0.5f}", "wait 0.1", "press targetCircle", p.y < 0 ? "wait 0.1" : "wait 1.2", "release", "wait 3.2");
            }
            Assert.Equal(round, play.Logs.Count(l => l == "END LEVEL GOOD"));
            play.Do("wait 0.5");
        }
        // Five clicks in all: the missed throw plus four aimed throws, each of which also sounds
        // good.
        Assert.Equal(5, play.Sounds.Count(s => s == "click"));
        Assert.Equal(4, play.Sounds.Count(s => s == "good"));
        Assert.Equal("END GAME GOOD", play.Logs[^2]);
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }
}
