/*
 * Plays the underwater game over three screens. Each screen shows five numbers from 1 to 31, and
 * the three largest are clicked in descending order, each moving into a square. On the first
 * screen the smallest is clicked twice first, costing one life once. The test then checks the
 * logs, the sounds and the pig's end x.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class WalkUnderwaterTest
{
    static int Number(MultiDimensionalSpriteArray n) => Play.Number(n.elements);

    [Fact]
    public void ThreeScreensWonByPickingTheLargestAndASmallerPickCostsOneLifeOnce()
    {
        var play = new Play("WalkUnderwater", 1).Do("wait 0.1");
        var game = Play.Find<WalkUnderwater>();
        for (int screen = 0; screen < 3; screen++)
        {
            var numbers = game.waterObjectNumbers.Select(Number).ToList();
            Assert.All(numbers, n => Assert.InRange(n, 1, 31));
            // Indices sorted by number, largest first; order[4] is the smallest.
            var order = Enumerable.Range(0, 5).OrderByDescending(i => numbers[i]).ToList();
            if (screen == 0)
            {
                play.Do($"click waterObject{order[4]}", "wait 0.5", $"click waterObject{order[4]}");
                Assert.Equal(2, game.lifeHUD.GetComponentsInChildren<SpriteRenderer>().Length);
            }
            for (int k = 0; k < 3; k++)
            {
                play.Do($"click waterObject{order[k]}", "wait 1");
                Assert.False(game.waterObjects[order[k]].gameObject.activeSelf);
                // The k-th pick shows up in the k-th square.
                Assert.Equal(numbers[order[k]], Number(game.squareNumbers[k]));
            }
            // The 4.5 s wait lets the next screen come up.
            play.Do("wait 4.5");
        }
        Assert.Single(play.Logs, "BAD CLICK");
        Assert.Equal(9, play.Logs.Count(l => l == "GOOD CLICK"));
        // One bad, then 12 goods: three more than the nine right clicks.
        Assert.Equal(new[] { "bad" }.Concat(Enumerable.Repeat("good", 12)), play.Sounds);
        Assert.Equal(game.pigEndX, game.pigTransform.position.x, 2);
        Assert.Equal("END GAME GOOD", play.Logs[^2]);
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }
}
