/*
 * Drives the AttractPlanetsLevelManager scene through scripted steps and judges it by its log
 * lines, sound names, joints and level index. The first test clicks the ship, aims its line at a
 * point, then clicks planet0 and follows the joined ship until the second level loads. The second
 * test adds a second ship to the first level's controllers and moves it into the teleporter once
 * the first ship is in. The third clicks a meteorite before the ship to see which spring joint
 * does the joining. Each test ends with NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AttractPlanetsLevelManagerTest
{
    [Fact]
    public void JoiningTheShipToThePlanetBehindTheTeleporterWinsTheLevel()
    {
        var play = new Play("AttractPlanetsLevelManager").Do("wait 0.5", "click ship", "at 1 -2", "wait 0.1");
        var ship = GameObject.Find("ship");
        // After the ship is clicked and the pointer moves to (1, -2), the line's second point sits
        // at that position, so the line runs from the ship to the pointer.
        Assert.Equal(new Vector3(1, -2, 0), ship.GetComponent<LineRenderer>().GetPosition(1));

        play.Do("click planet0", "wait 0.3");
        Assert.Equal(new[] { "GOOD CLICK" }, play.Logs);
        // Once planet0 is clicked, the ship's LineRenderer is gone. The ship is now held by
        // planet0's own SpringJoint2D, which is enabled and connected to the ship's body.
        Assert.Null(ship.GetComponent<LineRenderer>());
        var spring = GameObject.Find("planet0").GetComponent<SpringJoint2D>();
        Assert.True(spring.enabled);
        Assert.Same(ship.GetComponent<Rigidbody2D>(), spring.connectedBody);
        Assert.InRange(ship.transform.position.x, -2, 0);

        play.Do("wait 3");
        Assert.Equal(new[] { "click", "click", "good" }, play.Sounds);
        Assert.Equal("spinPoint", ship.transform.parent.name);
        // Three seconds later the third sound, good, has played, the ship hangs under spinPoint,
        // and its x scale has shrunk to zero, to three decimals.
        Assert.Equal(0, ship.transform.localScale.x, 3);

        play.Do("wait 1.5");
        Assert.Equal(new[] { "GOOD CLICK", "Change level" }, play.Logs);
        // Index 1 is the second level, whose Level2(Clone) holds the new ship. Result stays none
        // because only the level changed, not the game.
        Assert.Equal(1, Play.Find<AttractPlanetsLevelManager>().currentLevelIndex);
        Assert.NotNull(GameObject.Find("Level2(Clone)/ship"));
        Assert.Equal("none", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void ASecondShipEnteringTheTeleporterBeforeTheCheckCountsAsIn()
    {
        var play = new Play("AttractPlanetsLevelManager");
        var level = Play.Find<AttractPlanetsLevelManager>().levels[0];
        var second = Build.Circle("ship2", level.gameObject, 0, -3, 0.4f).AddComponent<ShipOrPlanetController>();
        level.shipOrPlanetControllers = level.shipOrPlanetControllers.Append(second).ToArray();
        play.Do("wait 0.5", "click ship", "click planet0");
        // Polls in 0.02 s steps, at most 200 times (four seconds), until the first ship reports
        // isInTeleporter. Only then is ship2 moved in, so it arrives before the check that
        // follows.
        for (int i = 0; i < 200 && !GameObject.Find("ship").GetComponent<ShipOrPlanetController>().isInTeleporter; i++) play.Do("wait 0.02");
        GameObject.Find("ship2").transform.position = new Vector3(0, -0.5f, 0);
        play.Do("wait 4");
        Assert.Equal(new[] { "GOOD CLICK", "Change level" }, play.Logs);
        play.NoErrors();
    }

    [Fact]
    public void AMeteoriteClickedFirstIsJoinedByItsOwnSpring()
    {
        var play = new Play("AttractPlanetsLevelManager").Do("wait 0.5", "click meteorit0", "click ship", "wait 0.5");
        var spring = GameObject.Find("meteorit0").GetComponent<SpringJoint2D>();
        Assert.True(spring.enabled);
        Assert.Same(GameObject.Find("ship").GetComponent<Rigidbody2D>(), spring.connectedBody);
        // The ship's own SpringJoint2D stays disabled, because the meteorite clicked first carries
        // the joint.
        Assert.False(GameObject.Find("ship").GetComponent<SpringJoint2D>().enabled);
        play.NoErrors();
    }
}
