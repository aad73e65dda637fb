/*
 * Builds the PullPigOnMoon scene. It wires the life HUD, sounds and effects into the game
 * component and lays out fourteen faces in a rising staircase: the start face, twelve numbered
 * faces and the end face carrying the robot. It then builds the pig, whose transform parents both
 * cameras so they follow it, and two six-face dice hung under the main camera. The CamController
 * gets the letter-box camera and the maxX/maxY limits. PigFace places every face by its index.
 */
using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>A start face, twelve number faces climbing to the right and the moon's face with the robot. The
    /// pig (body, three poses, rope) carries the camera, its letter-box camera and the two dice under them; the
    /// camera stops at maxX/maxY near the end. Holes show at half alpha.</summary>
    public static void PullPigOnMoon()
    {
        var game = Obj("PullPigOnMoon").AddComponent<PullPigOnMoon>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click", 0.2f);
        game.goodEffectPrefab = Effect("goodEffect");
        game.badEffectPrefab = Effect("badEffect");
        // Dark grey at half alpha.
        game.holeColor = new Color(0.2f, 0.2f, 0.2f, 0.5f);

        game.numberFace0 = PigFace("numberFace0", 0);
        game.numberFaces = new SpriteRenderer[12];
        // Indexes are shifted by one so the start face keeps index 0 and the numbered faces take
        // 1..12.
        for (int i = 0; i < game.numberFaces.Length; i++) game.numberFaces[i] = PigFace("numberFace" + (i + 1), i + 1);
        // Index 13 gives x = -8 + 1.6·13 = 12.8 and y = -3.3 + 0.3·13 = 0.6.
        var end = PigFace("lastNumberFace", 13);
        game.lastNumberFaceTransform = end.transform;
        game.robotSpriteRenderer = Sprite("robot", end.gameObject, 0.5f, 1.5f).GetComponent<SpriteRenderer>();

        // The start face sits at (-8, -3.3), so the pig starts at (-8, -2.01), 1.29 above it.
        var pig = Obj("pig", null, game.numberFace0.transform.position.x, game.numberFace0.transform.position.y + 1.29f);
        game.pigTransform = pig.transform;
        game.pigBodyTransform = Obj("body", pig).transform;
        game.pigSequence = Seq("poses", game.pigBodyTransform.gameObject, 0, 0, 3, "pose");
        game.rope = Sprite("rope", pig, 1, 0.5f);

        // The camera is placed 6 right of the pig, at x -2, before it is parented. Unity's parent
        // setter keeps world position, so that offset is what then follows the pig.
        var cam = Cam(pig.transform.position.x + 6, 0);
        cam.transform.parent = pig.transform;
        game.camController = cam.gameObject.AddComponent<CamController>();
        var letterBox = Obj("LetterBoxCamera");
        letterBox.AddComponent<Camera>();
        // The letter-box camera copies the main camera's position before it is parented, so both
        // keep the same offset from the pig.
        letterBox.transform.position = cam.transform.position;
        letterBox.transform.parent = pig.transform;
        game.camController.letterBoxCamera = letterBox.transform;
        game.camController.maxX = 6;
        game.camController.maxY = 1.5f;

        game.zaruri = new ObjectSequence[2];
        for (int i = 0; i < 2; i++)
        {
            // The dice hang under the camera at x -1.5 and 1.5, so they stay on screen as it
            // moves.
            game.zaruri[i] = Seq("zar" + i, Obj("dice" + i, cam.gameObject, i * 3 - 1.5f, 2.5f), 0, 0, 6, "face");
            // Each face needs a collider, or the Physics2D raycast in MouseEventProccessor cannot
            // find it.
            foreach (var face in game.zaruri[i].children) face.AddComponent<BoxCollider2D>();
        }
    }

    /// <summary>
    /// Each index steps a face 1.6 right and 0.3 up from (-8, -3.3). For example, 12 lands at
    /// (11.2, 0.3).
    /// </summary>
    static SpriteRenderer PigFace(string name, int index)
    {
        var face = Sprite(name, null, -8 + 1.6f * index, -3.3f + 0.3f * index);
        Sprite("number", face);
        return face.GetComponent<SpriteRenderer>();
    }
}
