using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Meteors and magics start small at the holder's pivot just above the middle and fly out to y -2.34;
    /// the ship hangs 2.2 below the pivot, so turning the holder toward a landing spot puts it on that path. The
    /// progress bar on the right starts at height 0; a decoration turns at the bottom, under the pivot.</summary>
    public static void AvoidMeteorits()
    {
        var cam = Cam();
        var game = Obj("AvoidMeteorits").AddComponent<AvoidMeteorits>();
        game.cam = cam;
        game.lifeHUD = Lives();
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.goodEffectPrefab = Effect("goodEffectPrefab");
        game.badEffectPrefab = Effect("badEffectPrefab");

        var meteor = Prefab("meteorPrefab");
        var meteors = new GameObject[3];
        for (int i = 0; i < 3; i++) meteors[i] = Circle("meteorit" + (i + 1), meteor, 0, 0, 0.5f, true);
        var sequence = meteor.AddComponent<EduUtils.Visual.ObjectSequence>();
        sequence.children = meteors;
        sequence.setCurrentChildIndex(0);
        var magic = Prefab("Magic");
        magic.AddComponent<SpriteRenderer>();
        magic.AddComponent<CircleCollider2D>().isTrigger = true;
        foreach (var prefab in new[] { meteor, magic }) prefab.transform.localScale = Vector3.one * 0.3f;
        game.meteorPrefab = meteor;
        game.magicPrefab = magic;

        var holder = Obj("shipHolder", null, 0, 0.2f);
        game.ship = Circle("ship", holder, 0, -2.2f);
        game.shipHolder = holder.transform;
        holder.AddComponent<ShipKeyboardController>().mainScript = game;
        var bar = Sprite("progressBar", null, 8, -4);
        bar.transform.localScale = new Vector3(1, 0, 1);
        game.progressBar = bar.transform;
        game.meteorStartPosition = Obj("meteorStartPosition", null, 0, 0.2f).transform;
        var decoration = Sprite("decoration", null, 0, -4).AddComponent<RotateCircle>();
        decoration.rotateSpeed = 20;
    }
}
