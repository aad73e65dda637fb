/*
 * Checks the BallsCalculation game by working out each answer from what is shown on screen. Number
 * turns a holder's ObjectSequence children into an integer through Play.Number. The first test
 * rebuilds each round's sum or difference from the left digits, the right sequence index and the
 * operator index, checks that the pink and green balls show it, and clicks the matching ball out
 * of seven. The second test clicks three wrong balls and expects a loss.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class BallsCalculationTest
{
    static int Number(GameObject holder) => Play.Number(holder.GetComponentsInChildren<ObjectSequence>());

    [Fact]
    public void EachRoundAnsweredFromTheDigitsShownWinsAfterEightAndAWrongBallCostsALife()
    {
        var play = new Play("BallsCalculation", 1).Do("wait 4");
        var game = Play.Find<BallsCalculation>();
        int lastOperator = -1;
        for (int round = 0; round < 8; round++)
        {
            int left = Play.Number(game.leftCadruNumbers);
            int right = game.rightCadruNumber.CurrentChildIndex, op = game.operators.CurrentChildIndex;
            // Assert.NotEqual reads lastOperator before the assignment, so each round's operator
            // must differ from the one before. The first round compares against -1.
            Assert.NotEqual(lastOperator, lastOperator = op);
            Assert.Equal(left, game.pinkBalls.Count(b => b.activeSelf));
            // Operator 0 adds: no pink ball shows its first child, and right green balls appear.
            // Any other operator subtracts: right pink balls show their first child and no green
            // balls appear.
            Assert.Equal(op == 0 ? 0 : right, game.pinkBalls.Count(b => b.transform.GetChild(0).gameObject.activeSelf));
            Assert.Equal(op == 0 ? right : 0, game.greenBalls.Count(b => b.activeSelf));
            int answer = op == 0 ? left + right : left - right;
            var numbers = game.ballsNumbers.Select(Number).ToList();
            // All seven balls show different numbers, so at most one ball can hold the answer.
            Assert.Equal(7, numbers.Distinct().Count());
            int good = numbers.IndexOf(answer);
            if (round == 0)
            {
                // (good + 1) % 7 picks the next ball, which is always wrong; for example, good 6
                // gives ball0. Clicking it twice logs one Bad Click and costs a single life, 3 to
                // 2.
                string wrong = "ball" + (good + 1) % 7;
                play.Do("click " + wrong, "click " + wrong);
                Assert.Equal(new[] { "Bad Click" }, play.Logs.Where(l => l.EndsWith("Click")));
                Assert.Equal(2, Play.Lives);
            }
            play.Do("click ball" + good, "wait 8");
        }
        Assert.Equal(8, play.Logs.Count(l => l == "Good Click"));
        Assert.Equal(new[] { "bad" }.Concat(Enumerable.Repeat("good", 8)), play.Sounds);
        Assert.Equal("END GAME GOOD", play.Logs[^2]);
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void TheThirdWrongBallLoses()
    {
        var play = new Play("BallsCalculation", 2).Do("wait 4");
        var game = Play.Find<BallsCalculation>();
        // Before any click, the last log line holds the answer as text.
        int answer = int.Parse(play.Logs.Last());
        foreach (int i in Enumerable.Range(0, 7).Where(i => Number(game.ballsNumbers[i]) != answer).Take(3).ToList())
            play.Do("click ball" + i);
        // The last five log lines are the three wrong clicks followed by the end of the game.
        Assert.Equal(new[] { "Bad Click", "Bad Click", "Bad Click", "END GAME BAD", "die: LOSE" }, play.Logs.Skip(play.Logs.Count - 5));
        Assert.Equal("LOSE", play.Result);
        play.NoErrors();
    }
}
