/*
 * Plays the AvoidMeteorits scene with a fixed second argument and checks lives, sounds, the
 * progress bar and the final result. ClickWhenLow waits until the named object has moved below y =
 * 0, giving up after 100 waits of 0.1 s, and then clicks it. The tests use it to hit a Magic clone
 * or meteor clones once they are low enough.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AvoidMeteoritsTest
{
    /// <summary>Waits until an object of that name has come below the middle, then clicks it.</summary>
    static Play ClickWhenLow(Play play, string name)
    {
        // When the object is missing, the null-conditional gives a comparison that is false, so
        // the loop keeps waiting while the clone has not yet been spawned.
        for (int i = 0; i < 100 && !(GameObject.Find(name)?.transform.position.y < 0); i++) play.Do("wait 0.1");
        return play.Do("click " + name);
    }

    [Fact]
    public void AMeteorCostsALifeAndTheShipTurnedUnderAMagicWins()
    {
        var play = new Play("AvoidMeteorits", 1);
        // With toAsk lowered to 1, a single Magic is enough for the WIN checked below, and the
        // progress bar reaches its full height of 1.
        Play.Find<AvoidMeteorits>().toAsk = 1;
        play.Do("wait 2.9");
        Assert.Equal(new[] { "badFX" }, play.Sounds);
        Assert.Equal(2, Play.Lives);

        ClickWhenLow(play, "Magic(Clone)").Do("wait 1.5");
        Assert.Equal(new[] { "badFX", "goodFX" }, play.Sounds);
        Assert.Contains("END GAME GOOD", play.Logs);
        Assert.Equal("WIN", play.Result);
        Assert.Equal(1, GameObject.Find("progressBar").transform.localScale.y);
        play.NoErrors();
    }

    [Fact]
    public void HeldLeftStopsAt280AndTheThirdMeteorLoses()
    {
        var play = new Play("AvoidMeteorits", 1).Do("key LeftArrow 5");
        // Holding LeftArrow for five seconds leaves the holder at 280 degrees around z, to one
        // decimal, rather than turning further.
        Assert.Equal(280, GameObject.Find("shipHolder").transform.eulerAngles.z, 1);
        // Three meteors clicked in turn take the lives from 3 down to 0.
        for (int i = 0; i < 3; i++) ClickWhenLow(play, "meteorPrefab(Clone)").Do("wait 1.5");
        Assert.Equal(0, Play.Lives);
        Assert.Contains("END GAME BAD", play.Logs);
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
