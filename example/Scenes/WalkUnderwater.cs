/*
 * Builds the WalkUnderwater scene. Three squares at the top each get a tens/units digit pair. Five
 * water objects are parented to movingBg so they travel with it, each with a number holder one
 * unit above it. The pig and the bunny get Animators. UnderwaterDigits is the shared helper that
 * makes each pair of digit sequences.
 */
using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Three squares at the top, each with hidden tens/units slots; on the moving background a wood, two
    /// fish and two ground things (three looks each, clickable), each with a number over it; the pig and the bunny
    /// at the bottom left.</summary>
    public static void WalkUnderwater()
    {
        var game = Obj("WalkUnderwater").AddComponent<WalkUnderwater>();
        game.cameraTransform = Cam().transform;
        game.lifeHUD = Lives();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.goodEffectPrefab = Effect("goodEffect");
        game.starsEffectPrefab = Effect("starsEffect");

        game.squares = new ObjectSequence[3];
        game.squareNumbers = new MultiDimensionalSpriteArray[3];
        for (int i = 0; i < 3; i++)
        {
            // The squares sit at x -3, 0 and 3, at y 4.3.
            game.squares[i] = Seq("square" + i, null, -3 + 3 * i, 4.3f, 3, "look");
            // Square digits sit 0.243 either side of centre, wider than the 0.165 used over water
            // objects.
            game.squareNumbers[i] = UnderwaterDigits(game.squares[i].gameObject, 0.243f);
        }

        game.movingBg = Sprite("movingBg").transform;
        // kinds and ys match by index. Each kind is the child name prefix for its sequence.
        string[] kinds = { "wood", "fish", "fish", "ground", "ground" };
        float[] ys = { 0, -1.5f, -1.5f, -3.2f, -3.2f };
        game.waterObjects = new ObjectSequence[5];
        game.waterObjectNumbers = new MultiDimensionalSpriteArray[5];
        game.waterObjectNumberTransforms = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            // x = -6 + 3i puts the objects at -6, -3, 0, 3 and 6.
            var waterObject = game.waterObjects[i] = Seq("waterObject" + i, game.movingBg.gameObject, -6 + 3 * i, ys[i], 3, kinds[i]);
            // Each look needs a collider to be hit by the mouse raycast.
            foreach (var look in waterObject.children) look.AddComponent<BoxCollider2D>();
            var numbers = Obj("numbers", waterObject.gameObject, 0, 1);
            game.waterObjectNumberTransforms[i] = numbers.transform;
            game.waterObjectNumbers[i] = UnderwaterDigits(numbers, 0.165f);
        }

        game.pigTransform = Obj("pig", null, -5, -4.3f).transform;
        game.pigAnimator = game.pigTransform.gameObject.AddComponent<Animator>();
        game.bunnyTransform = Obj("bunny", null, -6.3f, -4.3f).transform;
        game.bunnyAnimator = game.bunnyTransform.gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// Tens go at -x and units at +x, in the element order [tens, units].
    /// </summary>
    static MultiDimensionalSpriteArray UnderwaterDigits(GameObject parent, float x) => new MultiDimensionalSpriteArray
    {
        elements = new[] { Seq("tens", parent, -x, 0, 10, "digit"), Seq("units", parent, x, 0, 10, "digit") }
    };
}
