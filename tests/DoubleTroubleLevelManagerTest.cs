/*
 * Walks the DoubleTroubleLevelManager grid with keys and cell clicks, checking sounds, removed
 * stars, walls, obstacles, lives and level changes. Steps repeats a command with a 0.4 s wait
 * after each; for example, Steps("key W 0.1", 2) gives key W 0.1, wait 0.4, key W 0.1, wait 0.4.
 * The first test walks to the end of the first level and sees the next level loaded. The second
 * hits obstacles, uses the replay button and loses on the third hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DoubleTroubleLevelManagerTest
{
    static string[] Steps(string command, int times) =>
        Enumerable.Repeat(new[] { command, "wait 0.4" }, times).SelectMany(s => s).ToArray();

    [Fact]
    public void FirstLevelWalkedToItsEndByKeysAndClicksPickingUpAStarAfterAWallCostsALife()
    {
        var play = new Play("DoubleTroubleLevelManager").Do("wait 0.5", "key A 0.1", "click cell_0_5", "wait 0.4");
        // The first key and click make no sound.
        Assert.Empty(play.Sounds);
        play.Do("key D 0.1", "wait 0.4", "click cell_3_2", "wait 0.4");
        Assert.Null(GameObject.Find("star0"));
        // After the click on cell_3_2, star0 is gone and the tup stands on that cell facing 0
        // degrees.
        Assert.Equal(0, GameObject.Find("cell_3_2/tup").transform.eulerAngles.z, 1);

        play.Do("key RightArrow 0.1", "wait 0.4", "key W 0.1", "wait 1.5");
        Assert.Equal(new[] { "click", "click", "good", "click", "click", "bad" }, play.Sounds.ToArray());
        // The move into the wall costs a life: life2 is gone, but the tup stays on cell_3_0 and
        // wall1 remains.
        Assert.Null(GameObject.Find("life2"));
        Assert.NotNull(GameObject.Find("cell_3_0/tup"));
        Assert.NotNull(GameObject.Find("wall1"));

        play.Do(Steps("click cell_3_5", 5)).Do(Steps("key UpArrow 0.1", 1)).Do(Steps("click cell_0_5", 2));
        Assert.NotNull(GameObject.Find("cell_0_5/tup"));
        // On the end cell the tup faces 90 degrees, to one decimal.
        Assert.Equal(90, GameObject.Find("cell_0_5/tup").transform.eulerAngles.z, 1);
        play.Do("wait 1.6");
        Assert.Equal(new[] { "END REACHED", "CHANGE LEVEL" }, play.Logs.ToArray());
        Assert.Equal("good", play.Sounds.Last());
        // The first level's clone is destroyed, and the second level already has a tup on its
        // cell_0_5.
        Assert.Null(GameObject.Find("level0(Clone)"));
        Assert.NotNull(GameObject.Find("level1(Clone)/cell_0_5/tup"));
        Assert.Equal("none", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void AnObstacleHitRemovesItReplayRestartsAndTheThirdHitLoses()
    {
        var play = new Play("DoubleTroubleLevelManager").Do("wait 0.5").Do(Steps("key W 0.1", 2)).Do("key D 0.1", "wait 1.5");
        Assert.Null(GameObject.Find("obstacle0"));
        Assert.Null(GameObject.Find("life2"));
        play.Do("key D 0.1", "wait 0.4", "click replayButton", "wait 0.5");
        // Replay brings obstacle0 back and returns the tup to cell_3_0.
        Assert.NotNull(GameObject.Find("obstacle0"));
        Assert.NotNull(GameObject.Find("cell_3_0/tup"));
        play.Do(Steps("key D 0.1", 3)).Do("key W 0.1", "wait 1.5").Do(Steps("key D 0.1", 3)).Do("key W 0.1", "wait 1");
        // The log holds only the end of the game, and three bad sounds match the three hits.
        Assert.Equal(new[] { "END GAME BAD", "die: LOSE" }, play.Logs.ToArray());
        Assert.Equal(3, play.Sounds.Count(s => s == "bad"));
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
