/*
 * Runs the AvoidPlanetsLevelManager scene in two ways. In the first, the ship hits a planet and is
 * then steered toward item0 until the next level loads. In the second, the fuel runs out and two
 * planets are hit, so the third lost life ends the game with LOSE. The checks read the log lines,
 * the ordered sound names, the lives and the space ship's Rigidbody2D.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AvoidPlanetsLevelManagerTest
{
    [Fact]
    public void APlanetHitCostsALifeAndAClickTowardTheItemsWinsLevelOne()
    {
        var play = new Play("AvoidPlanetsLevelManager").Do("wait 0.5", "click planet0", "wait 1.5");
        Assert.Equal(new[] { "BAD OBJECT HIT" }, play.Logs);
        Assert.Equal(new[] { "click", "bad" }, play.Sounds);
        Assert.Equal(2, Play.Lives);

        play.Do("wait 2.5", "click item0", "wait 0.5");
        var body = GameObject.Find("space_ship").GetComponent<Rigidbody2D>();
        Assert.Equal(4, body.velocity.magnitude, 3); // item0 lies 5 away: the speed is capped at 4
        // A vertical speed of zero means the ship is moving straight along x toward item0.
        Assert.Equal(0, body.velocity.y, 3);
        Assert.True(GameObject.Find("space_ship/flame0").activeSelf);

        play.Do("wait 4");
        Assert.Equal(new[] { "BAD OBJECT HIT", "LOAD NEXT LEVEL" }, play.Logs);
        // The three good sounds at the end come after the click toward item0 and belong to
        // reaching the items before LOAD NEXT LEVEL.
        Assert.Equal(new[] { "click", "bad", "click", "good", "good", "good" }, play.Sounds);
        Assert.Equal(1, Play.Find<AvoidPlanetsLevelManager>().currentLevelIndex);
        Assert.NotNull(GameObject.Find("Level2(Clone)/space_ship"));
        Assert.Equal("none", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void FuelRunningOutCostsALifeAndTheThirdLossLoses()
    {
        var play = new Play("AvoidPlanetsLevelManager").Do("wait 0.5", "click LifeHUD/life0", "wait 8.6");
        // Clicking a life icon plays only a click. After 8.6 s the ship is blinking, and 1.5 s
        // later one bad sound marks the life that was lost.
        Assert.True(Play.Find<SpaceshipController>().isBlinking);
        play.Do("wait 1.5");
        Assert.Equal(new[] { "click", "bad" }, play.Sounds);
        // After that loss the fuel bar is back at full width 1, to two decimals.
        Assert.Equal(1f, GameObject.Find("fuelBar").transform.localScale.x, 2);

        play.Do("wait 2", "click planet0", "wait 4", "click planet1", "wait 2");
        // Running out of fuel logs no BAD OBJECT HIT. The fuel loss and the two planet hits
        // together make up the three lost lives.
        Assert.Equal(new[] { "BAD OBJECT HIT", "BAD OBJECT HIT", "END GAME BAD", "die: LOSE" }, play.Logs);
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
