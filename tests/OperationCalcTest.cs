/*
 * Plays the addition game. Each round logs "n+m=s", shows n as digits and balls on the left, m as
 * one digit and balls on the right, and two answer circles. Round checks all of these against the
 * log, then clicks the circles. One test wins by answering ToAsk sums; the other loses on the
 * third wrong click.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class OperationCalcTest
{
    /// <summary>Checks the sum shown, clicks the wrong circle first if asked, then the right one (it jumps to its
    /// place) unless lose is set.</summary>
    static void Round(Play play, bool wrong, bool lose = false)
    {
        var game = Play.Find<OperationCalc>();
        // The latest line with "=" is the current round's sum.
        var sum = Regex.Match(play.Logs.Last(l => l.Contains("=")), @"^(\d+)\+(\d+)=(\d+)$");
        int n = int.Parse(sum.Groups[1].Value), m = int.Parse(sum.Groups[2].Value), s = int.Parse(sum.Groups[3].Value);
        Assert.Equal(n, Play.Number(game.Number1));
        Assert.Equal(m, game.Number2.CurrentChildIndex);
        // n is at least 10, m is 1 to 5, s is at most 31, and the units do not carry: 24+3 passes,
        // 27+5 does not.
        Assert.True(n >= 10 && m >= 1 && m <= 5 && s == n + m && s <= 31 && n % 10 + m < 10);
        Assert.Equal(n, game.leftBalls.GetComponentsInChildren<SpriteRenderer>().Count(r => r.color.a > 0.99f));
        Assert.Equal(m, game.rightBalls.GetComponentsInChildren<SpriteRenderer>().Count(r => r.color.a > 0.99f));
        // The two circles' digit sequences are read as numbers; the one equal to s is the right
        // answer.
        var shown = game.answers.Select(a => Play.Number(a.GetComponentsInChildren<ObjectSequence>())).ToList();
        int good = shown.IndexOf(s);
        // With two circles, 1 - good is the other one, and its number lies within 2 of the sum.
        Assert.InRange(shown[1 - good], s - 2, s + 2);
        // The wrong circle is clicked twice, but the first test still sees one "bad" sound and two
        // lives.
        if (wrong) play.Do("click circle" + (1 - good), "click circle" + (1 - good));
        if (lose) return;
        // The right circle moves to answerPosition within 0.6 s and leaves one particle effect;
        // the 6.4 s wait lets the next round start.
        play.Do("click circle" + good, "wait 0.6");
        Assert.Equal(game.answerPosition.transform.position, game.answerBtn[good].transform.position);
        Assert.Single(Object.FindObjectsOfType<ParticleSystemCleaner>());
        play.Do("wait 6.4");
    }

    [Fact]
    public void SumsAnsweredToWinAndAWrongAnswerCostsALife()
    {
        var play = new Play("OperationCalc", 1);
        // ToAsk is set before the first wait, so the game asks three sums.
        Play.Find<OperationCalc>().ToAsk = 3;
        play.Do("wait 3");
        Round(play, true);
        Assert.Equal(new[] { "bad", "good" }, play.Sounds);
        Assert.Equal(2, Play.Lives);
        Round(play, false);
        Round(play, false);
        Assert.Equal(new[] { "Bad Click", "Good click", "Good click", "Good click", "END GAME GOOD", "die: WIN" },
            play.Logs.Where(l => !l.Contains("=")));
        Assert.Equal(3, play.Logs.Count(l => l.Contains("=")));
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void TheThirdWrongAnswerLoses()
    {
        var play = new Play("OperationCalc", 2).Do("wait 3");
        Round(play, true);
        Round(play, true);
        // The third round returns before the right click, so its wrong click is the one that ends
        // the game.
        Round(play, true, true);
        Assert.Equal(new[] { "Bad Click", "END GAME BAD", "die: LOSE" }, play.Logs.Skip(play.Logs.Count - 3));
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
