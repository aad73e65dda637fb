/*
 * Plays the jars game with seed 3 and reads the single logged subtraction "full-empty=result". It
 * checks those numbers against the jars on screen, then calls SetupJars for a new round. The new
 * round must log a different full count and show a different kind of jar.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EduUtils.Visual;
using Xunit;

public class JarsCalcTest
{
    [Fact]
    public void TheJarsShownAgreeWithTheLoggedSubtraction()
    {
        var play = new Play("JarsCalc", 3).Do("wait 4");
        var game = Play.Find<JarsCalc>();
        var sum = Regex.Match(play.Logs.Single(), @"^(\d+)-(\d+)=(\d+)$");
        int full = int.Parse(sum.Groups[1].Value), empty = int.Parse(sum.Groups[2].Value);
        Assert.Equal(full - empty, int.Parse(sum.Groups[3].Value));
        Assert.InRange(full, 8, 31);
        // Integer division sets the empty count, so 25 full jars give 4 empty ones; the next check
        // also makes the subtraction need no borrow in the units.
        Assert.Equal(full / 6, empty);
        Assert.True(full % 10 >= empty % 10);

        // Only jars scaled to full size count as shown.
        var shown = game.jars.Where(j => j.transform.localScale.x > 0.99f).ToList();
        Assert.Equal(full, shown.Count);
        int type = shown[0].CurrentChildIndex;
        Assert.All(shown, j => Assert.Equal(type, j.CurrentChildIndex));
        // An empty jar is one whose inner sequence shows its first child.
        Assert.Equal(empty, shown.Count(j => j.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex == 0));

        game.SetupJars();
        play.Do("wait 4");
        var again = Regex.Match(play.Logs.Last(), @"^(\d+)-");
        Assert.NotEqual(full, int.Parse(again.Groups[1].Value));
        Assert.NotEqual(type, game.jars[0].CurrentChildIndex);
        play.NoErrors();
    }
}
