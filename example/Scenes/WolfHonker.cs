using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>A forest wider than the screen: four wolves (sequences of two looks, each with a collider) in the wolf
    /// holder, two where the camera rests at 0 and two where it rests at 19.23; three horn lines on the camera, hidden
    /// until a honk, and the cross-hair.</summary>
    public static void WolfHonker()
    {
        var cam = Cam();
        cam.gameObject.AddComponent<EDUCam>();
        var game = Obj("WolfHonker").AddComponent<WolfHonker>();
        game.goodFX = Clip("honk", 1);
        game.wolfHolder = Obj("wolfHolder").transform;
        float[] xs = { -6, -2, 22, 26 };
        game.wolfes = new ObjectSequence[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            game.wolfes[i] = Seq("wolf" + i, game.wolfHolder.gameObject, xs[i], i % 2 == 0 ? -2 : 1, 2, "look");
            foreach (var look in game.wolfes[i].children) look.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1);
        }
        game.claxonLines = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.claxonLines[i] = Sprite("claxonLine" + i, cam.gameObject, 6 + 0.6f * i, -4);
            game.claxonLines[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
        game.deadEye = Sprite("deadEye").transform;
    }
}
