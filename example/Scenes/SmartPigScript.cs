using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>A moon low in the middle with the numbers 0..31 round its rim, 11.25 degrees apart going clockwise,
    /// number 2 on top under the pig; each number (scale 0 until shown) is two digit sequences. The operation
    /// (left digits, plus, right number; digits at scale 0) in the top left, the relisten button in the top right.</summary>
    public static void SmartPigScript()
    {
        Cam();
        var game = Obj("SmartPigScript").AddComponent<SmartPigScript>();
        game.lifeHUD = Lives();
        game.goodFXsound = Clip("goodFX");
        game.badFXsound = Clip("badFX");
        game.speechFX = new[] { Clip("left", 1), Clip("right", 1), Clip("two"), Clip("three"), Clip("four"), Clip("five") };
        game.reListenBtn = Box("reListenBtn", null, 7.5f, 4);
        game.Moon = Sprite("Moon", null, 0, -3);
        game.NumberElements = Obj("NumberElements", game.Moon).AddComponent<NumbersDisplay>();
        game.MoonNumbers = game.NumberElements.Numbers = new GameObject[32];
        for (int i = 0; i < 32; i++)
        {
            float a = (90 - 11.25f * (i - 2)) * Mathf.Deg2Rad;
            var number = game.MoonNumbers[i] = Circle("number" + i, game.NumberElements.gameObject, 3.5f * System.MathF.Cos(a), 3.5f * System.MathF.Sin(a), 0.3f);
            Seq("tens", number, -0.212f, 0, 10, "digit");
            Seq("units", number, 0.212f, 0, 10, "digit");
            number.transform.localScale = Vector3.zero;
        }
        game.Pig = Obj("Pig", null, 0, 1.3f);
        game.pigJumpSequence = Seq("pigJumpSequence", game.Pig, 0, 0, 3, "pose");
        game.pigHead = Seq("pigHead", game.Pig, 0, 0.4f, 3, "face");
        game.goodEffect = Effect("goodEffect").gameObject;
        game.effectPosition = Obj("effectPosition", null, 0, 2);
        game.OperationLeftNumber = new[] { Seq("OperationLeftNumber0", null, -7, 3.3f, 10, "digit"), Seq("OperationLeftNumber1", null, -6.6f, 3.3f, 10, "digit") };
        game.plus = Sprite("plus", null, -5.8f, 3.3f);
        game.OperationRightNumber = Seq("OperationRightNumber", null, -5, 3.3f, 10, "digit");
        game.plus.transform.localScale = Vector3.zero;
        foreach (var digits in new[] { game.OperationLeftNumber[0], game.OperationLeftNumber[1], game.OperationRightNumber })
            foreach (var digit in digits.children) digit.transform.localScale = Vector3.zero;
    }
}
