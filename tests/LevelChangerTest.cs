/*
 * Drives the level-changer game by clicks and keys and checks where the ship ends up. The first
 * test solves level 0, sees level 1 loaded with the ship at (0,3), then flies off the screen and
 * loses a life. The second test reloads and flies off three times to lose.
 */
using UnityEngine;
using Xunit;

public class LevelChangerTest
{
    static Vector3 Ship => GameObject.Find("spaceShip").transform.position;

    [Fact]
    public void FirstMapSolvedByButtonAndKeyThenAFlightOffTheScreenCostsALife()
    {
        var play = new Play("LevelChanger").Do("wait 1", "click right", "wait 0.5");
        Assert.Null(GameObject.Find("up"));
        play.Do("wait 1.5");
        // The ship is checked only after the full 2 s, so the "up" control is hidden during the
        // move and shown again after it.
        Assert.InRange(Vector3.Distance(Ship, new Vector3(0, -3)), 0, 0.01f);
        Assert.NotNull(GameObject.Find("up"));

        play.Do("key W 0.04", "wait 4");
        Assert.Equal(new[] { "End level 0" }, play.Logs.ToArray());
        Assert.Null(GameObject.Find("level0"));
        Assert.NotNull(GameObject.Find("level1"));
        Assert.InRange(Vector3.Distance(Ship, new Vector3(0, 3)), 0, 0.01f);
        Assert.Equal(1, GameObject.Find("shipSprite").transform.localScale.x, 3);

        play.Do("key UpArrow 0.04", "wait 2");
        // The final "bad" is the flight off the screen, which removes the life2 icon and puts the
        // ship at (-6,-3).
        Assert.Equal(new[] { "click", "click", "good", "click", "bad" }, play.Sounds.ToArray());
        Assert.Null(GameObject.Find("life2"));
        Assert.NotNull(GameObject.Find("life1"));
        Assert.InRange(Vector3.Distance(Ship, new Vector3(-6, -3)), 0, 0.01f);
        Assert.Equal("none", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void ReloadPutsTheShipBackAndTheThirdFlightOffLoses()
    {
        // After the reload the ship is at (-6,-3).
        var play = new Play("LevelChanger").Do("wait 1", "click right", "wait 0.5", "click reloadButton", "wait 1.5");
        Assert.InRange(Vector3.Distance(Ship, new Vector3(-6, -3)), 0, 0.01f);
        // Three flights off the screen use up the three lives, so the logs end with the bad game
        // end and LOSE.
        play.Do("key A 0.04", "wait 2", "key S 0.04", "wait 2", "click left", "wait 2");
        Assert.Equal(new[] { "END GAME BAD", "die: LOSE" }, play.Logs.ToArray());
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
