/*
 * Plays CosmosAvoidMeteorit by matching the number on a meteor to the number of lit buttons. Lit
 * counts the top and left buttons whose sequence shows child 1, and Shown reads a meteor's number
 * from its ObjectSequence children; the right meteor is the one whose number equals Lit. One test
 * clicks a wrong meteor once and then the right one six times to win. The other lets right meteors
 * reach the barrier until three lives are lost.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class CosmosAvoidMeteoritTest
{
    static int Lit(CosmosAvoidMeteorit game) =>
        game.topButtons.Concat(game.leftButtons).Count(b => b.CurrentChildIndex == 1);

    static int Shown(GameObject meteor) => Play.Number(meteor.GetComponentsInChildren<ObjectSequence>());

    [Fact]
    public void SixRightMeteorsWinAndAWrongOneCostsALife()
    {
        var play = new Play("CosmosAvoidMeteorit", 1).Do("wait 2");
        var game = Play.Find<CosmosAvoidMeteorit>();
        var wrong = game.meteoriti.First(m => Shown(m) != Lit(game));
        play.Do("click " + wrong.name, "wait 0.5");
        Assert.Equal("Bad Click", play.Logs.Last());
        // After the wrong click the HUD has two active life sprites.
        Assert.Equal(2, game.lifeHUD.GetComponentsInChildren<SpriteRenderer>().Length);

        for (int round = 0; round < 6; round++)
        {
            // Single fails when no meteor or more than one matches, so each round must offer
            // exactly one right meteor.
            var right = game.meteoriti.Single(m => Shown(m) == Lit(game));
            play.Do("click " + right.name, "wait 0.2");
            // Within 0.2 s of a right click, three LaserEffect clones exist.
            Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "LaserEffect(Clone)"));
            play.Do("wait 4.8");
        }
        Assert.Equal(6, play.Logs.Count(l => l == "Good Click"));
        Assert.Equal(new[] { "badFX" }.Concat(Enumerable.Repeat("goodFX", 6)), play.Sounds);
        Assert.Equal("END GAME GOOD", play.Logs[^2]);
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void EachTimeTheRightMeteorReachesTheBarrierItPoofsAndALifeGoes()
    {
        var play = new Play("CosmosAvoidMeteorit", 1).Do("wait 2");
        var game = Play.Find<CosmosAvoidMeteorit>();
        var right = game.meteoriti.Single(m => Shown(m) == Lit(game));
        // The right meteor is not first in the list, so the first meteor to cross the barrier is a
        // wrong one, and no sound plays for it.
        Assert.NotSame(game.meteoriti[0], right);
        play.Do("wait 11"); // the first meteor, a wrong one, has crossed the barrier
        Assert.Empty(play.Sounds);
        Assert.True(right.activeSelf);
        play.Do("wait 1");
        Assert.False(right.activeSelf);
        Assert.Equal(new[] { "badFX" }, play.Sounds);
        play.Do("wait 32");
        // After 32 more seconds three sounds in all have played and the game ends with LOSE.
        Assert.Equal(3, play.Sounds.Count);
        Assert.Equal("END GAME BAD", play.Logs[^2]);
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
