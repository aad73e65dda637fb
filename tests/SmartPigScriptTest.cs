/*
 * Plays the smart-pig sum game. Each round shows a sum, the left number as digits and the right as
 * one digit, with prompt sounds, and the player clicks the numbered answer. One test makes a wrong
 * click, then answers every sum until the game is won. The other clicks three wrong numbers to
 * lose.
 */
using System.Linq;
using Xunit;

public class SmartPigScriptTest
{
    static int Asked(SmartPigScript game)
    {
        // Left digits 2,3 and a right child index 2 give 25.
        return Play.Number(game.OperationLeftNumber) + game.OperationRightNumber.CurrentChildIndex;
    }

    [Fact]
    public void EverySumClickedWinsAndAWrongNumberCostsALifeOnceAndIsRightLater()
    {
        var play = new Play("SmartPigScript", 1).Do("wait 2", "click reListenBtn", "wait 2");
        Assert.Equal(new[] { "left", "two", "right", "three" }, play.Sounds);
        // 7, wrong now, is the answer of the next round
        play.Do("click reListenBtn", "wait 4", "click number7", "wait 1", "click number7");
        // ReListen replays the four prompt sounds, and the twice-clicked 7 gives a single badFX
        // and takes one life.
        Assert.Equal(new[] { "left", "two", "right", "three", "badFX" }, play.Sounds.Skip(4));
        var game = Play.Find<SmartPigScript>();
        Assert.Equal(2, game.lifeHUD.GetComponentsInChildren<UnityEngine.SpriteRenderer>().Length);

        var sums = new System.Collections.Generic.List<int>();
        // The 20-answer cap stops the loop if the game never ends.
        while (play.Result == "none" && sums.Count < 20)
        {
            sums.Add(Asked(game));
            play.Do("click number" + sums[^1], "wait 1.5");
        }
        // Eleven sums, rising by 5 and 2 in turn up to 30.
        Assert.Equal(new[] { 5, 7, 10, 12, 15, 17, 20, 22, 25, 27, 30 }, sums);
        var under = UnityEngine.GameObject.Find("number30").transform.position;
        // The pig ends standing above the number30 button.
        Assert.True(System.Math.Abs(under.x - game.Pig.transform.position.x) < 0.01f && under.y < game.Pig.transform.position.y);
        Assert.Equal(11, play.Logs.Count(l => l == "Good Click"));
        Assert.Equal(1, play.Logs.Count(l => l == "Bad Click"));
        Assert.Equal("END GAME GOOD", play.Logs[^2]);
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void TheThirdWrongNumberLoses()
    {
        // Three different wrong numbers clicked at once each play badFX, and the third ends the
        // game.
        var play = new Play("SmartPigScript", 1).Do("wait 4", "click number0", "click number1", "click number3");
        Assert.Equal(new[] { "badFX", "badFX", "badFX" }, play.Sounds.Skip(4));
        Assert.Equal("END GAME BAD", play.Logs[^2]);
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
