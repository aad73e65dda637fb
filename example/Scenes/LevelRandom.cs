using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Four inactive puzzles, one chosen at random: each shows its ten parts one at a time (an
    /// ObjectSequence on the left) over ten invisible frame places on the right, with a rotate button below the
    /// parts; three buttons of a RotateButtonsScript at the bottom right.</summary>
    public static void LevelRandom()
    {
        Cam();
        var game = Obj("LevelRandom").AddComponent<LevelRandom>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        var goodEffect = Effect("goodEffect");
        game.Levels = new GameObject[4];
        for (int p = 0; p < game.Levels.Length; p++)
        {
            var level = game.Levels[p] = Obj("Puzzle" + p);
            var puzzle = level.AddComponent<PuzzleScript>();
            puzzle.level = game;
            puzzle.puzzle_parts = Seq("parts", level, -5, 0.5f, 10, "part");
            puzzle.cadru_parts = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                var place = puzzle.cadru_parts[i] = Sprite("place" + i, level, 0.5f + 1.5f * (i % 5), 1.5f - 2 * (i / 5));
                place.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                place.AddComponent<PolygonCollider2D>();
            }
            puzzle.button = Box("rotate", level, -5, -2.5f);
            puzzle.effectPosition = Obj("effectPosition", level, 3.5f, 0.5f).transform;
            puzzle.goodEffect = goodEffect;
            level.SetActive(false);
        }
        var buttons = Obj("RotateButtons").AddComponent<RotateButtonsScript>();
        buttons.buttons = new GameObject[3];
        for (int i = 0; i < 3; i++) buttons.buttons[i] = Box("button" + i, buttons.gameObject, 4 + 1.5f * i, -4);
    }
}
