using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>At the top the formula N + M = (result, shown when answered); in the middle the first number's 30
    /// balls (alpha 0) in columns of ten, the plus sign and the second number's 5 balls; below, the see-saw: two woods
    /// (their fallen twins hidden) with an answer circle on each, popping in at scale 0; a black screen at alpha 0.</summary>
    public static void OperationCalc()
    {
        var game = Obj("OperationCalc").AddComponent<OperationCalc>();
        game.main = Cam();
        game.lifeHUD = Lives();
        game.goodFXsound = Clip("good");
        game.badFXsound = Clip("bad");
        game.ToAsk = 5;

        game.Formula = Obj("Formula", null, 0, 3.5f);
        game.Formula.transform.localScale = Vector3.zero;
        game.Number1 = new[] { Seq("first0", game.Formula, -2.4f, 0, 10, "d"), Seq("first1", game.Formula, -2, 0, 10, "d") };
        Sprite("Sign", game.Formula, -1.2f, 0);
        game.Number2 = Seq("second", game.Formula, -0.4f, 0, 10, "d");
        Sprite("Equals", game.Formula, 0.4f, 0);
        game.answerPosition = Obj("AnswerPosition", game.Formula, 1.4f, 0);
        game.ResultNumbers = new[] { Seq("result0", game.Formula, 1.2f, 0, 10, "d"), Seq("result1", game.Formula, 1.6f, 0, 10, "d") };
        foreach (var r in game.ResultNumbers) r.transform.localScale = Vector3.zero;

        game.leftBalls = Obj("LeftBalls", null, -5, 2);
        for (int i = 0; i < 30; i++)
            Sprite("ball" + i, game.leftBalls, 0.8f * (i / 10), -0.4f * (i % 10)).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        game.plus = Sprite("Plus", null, 0, 0.5f);
        game.rightBalls = Obj("RightBalls", null, 1.5f, 1.5f);
        for (int i = 0; i < 5; i++)
            Sprite("ball" + i, game.rightBalls, 0, -0.4f * i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        game.ZoomTarget = Obj("ZoomTarget", null, 0, -2.5f);
        game.woods = new GameObject[2];
        game.woods_2 = new GameObject[2];
        game.answerBtn = new GameObject[2];
        game.answers = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            float x = i == 0 ? -3 : 3;
            game.woods[i] = Sprite("wood" + i, game.ZoomTarget, x, 0);
            game.woods_2[i] = Sprite("fallenWood" + i, game.ZoomTarget, x, 0);
            game.woods_2[i].SetActive(false);
            game.answerBtn[i] = Circle("circle" + i, null, x, -1.5f, 0.6f);
            game.answerBtn[i].transform.localScale = Vector3.zero;
            game.answers[i] = Obj("answer", game.answerBtn[i]);
            Seq("digit0", game.answers[i], -0.2f, 0, 10, "d");
            Seq("digit1", game.answers[i], 0.2f, 0, 10, "d");
        }

        game.smileyEffect = Sprite("Smiley", null, 0, 1);
        game.goodEffect = Effect("GoodEffect");
        game.BlackScreenImg = Sprite("BlackScreen");
        game.BlackScreenImg.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
    }
}
