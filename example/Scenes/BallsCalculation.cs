using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>On the left a frame of 30 pink balls (each with a cross) in columns of ten and a column of 4 green
    /// ones; at the top right the sum's digits, operator and answer frame; below, seven answer balls in a row, each
    /// with a two-digit number; above the screen the claw with two hands, which comes down over the balls.</summary>
    public static void BallsCalculation()
    {
        Cam();
        var game = Obj("BallsCalculation").AddComponent<BallsCalculation>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.BallsParent = Obj("BallsParent", null, -7.5f, 3);
        game.pinkBalls = new GameObject[30];
        for (int i = 0; i < game.pinkBalls.Length; i++)
        {
            game.pinkBalls[i] = Sprite("pink" + i, game.BallsParent, 0.8f * (i / 10), -0.4f * (i % 10));
            Sprite("cross", game.pinkBalls[i]).SetActive(false);
            game.pinkBalls[i].SetActive(false);
        }
        game.rightBalls = Obj("RightBalls", null, -3.5f, 2);
        game.greenBalls = new GameObject[4];
        for (int i = 0; i < game.greenBalls.Length; i++)
            (game.greenBalls[i] = Sprite("green" + i, game.rightBalls, 0, -0.3f * i)).SetActive(false);
        game.plus = Sprite("Plus", null, -4.5f, 1.5f);

        game.leftCadruNumbers = new[] { Seq("left0", null, 1, 3.5f, 10, "d"), Seq("left1", null, 1.4f, 3.5f, 10, "d") };
        game.operators = Seq("Operators", null, 2.2f, 3.5f, 2, "op");
        game.rightCadruNumber = Seq("right", null, 3, 3.5f, 10, "d");
        game.cadruAnswer = Sprite("AnswerFrame", null, 4.5f, 3.5f);

        game.balls = new GameObject[7];
        game.ballsNumbers = new GameObject[7];
        for (int i = 0; i < game.balls.Length; i++)
        {
            game.balls[i] = Circle("ball" + i, null, -6 + 2 * i, -3);
            game.ballsNumbers[i] = Obj("numbers", game.balls[i]);
            Seq("digit0", game.ballsNumbers[i], -0.18f, 0, 10, "d");
            Seq("digit1", game.ballsNumbers[i], 0.18f, 0, 10, "d");
        }

        game.Claw = Sprite("Claw", null, 0, 12);
        game.clawHads = new[] { Sprite("LeftHand", game.Claw, -0.4f, -5.5f), Sprite("RightHand", game.Claw, 0.4f, -5.5f) };
        game.Bule = Sprite("Bule", null, 0, 6.5f);
        game.greenSpriteBall = new UnityEngine.Sprite { name = "green" };
        game.pinkSpriteBall = new UnityEngine.Sprite { name = "pink" };
    }
}
