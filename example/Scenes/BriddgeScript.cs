using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Three bridges to the right of the camera, each with four rows of twelve pieces (one row a shape), two feet
    /// on its left bank and a disabled PassTheBridgeSafely; the lives and the relisten button ride on the camera.</summary>
    public static void BriddgeScript()
    {
        var cam = Cam();
        string[] shapes = { "circle", "square", "triangle", "star" };
        var game = Obj("BriddgeScript").AddComponent<BriddgeScript>();
        game.lifeHUD = Lives();
        game.lifeHUD.transform.parent = cam.transform;
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.speechFX = new AudioClip[shapes.Length];
        for (int s = 0; s < shapes.Length; s++) game.speechFX[s] = Clip("say_" + shapes[s], 1.5f);
        game.reListenBtn = Box("reListenBtn", cam.gameObject, 7.5f, 4);
        game.boxCamera = cam;
        game.briddges = new GameObject[3];
        var splash = Effect("ToonSplashEffect", 0.5f);
        for (int b = 0; b < game.briddges.Length; b++)
        {
            var bridge = game.briddges[b] = Obj("bridge" + b, null, 18 * (b + 1), 0);
            var pass = bridge.AddComponent<PassTheBridgeSafely>();
            pass.enabled = false;
            pass.briddge = game;
            pass.boxCamera = cam;
            pass.ToonSplashEffect = splash;
            pass.Shapes = new GameObject[shapes.Length];
            for (int s = 0; s < shapes.Length; s++)
            {
                pass.Shapes[s] = Obj(shapes[s], bridge, 0, 3 - 2 * s);
                for (int p = 1; p <= 12; p++) Box("piece" + p, pass.Shapes[s], -7.15f + 1.1f * p, 0);
            }
            pass.foots = new[] { Sprite("foot0", bridge, -8, -0.5f), Sprite("foot1", bridge, -8, 0.5f) };
        }
    }
}
