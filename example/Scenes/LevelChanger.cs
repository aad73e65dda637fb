using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Seven maps of rocks and a goal (the first one shown). The spaceship starts bottom left, at (-6, -3), with
    /// its four arrow buttons around it. It moves 1/12 a frame and stops on the first step that touches a rock or the goal
    /// (0.9 apart): one that lies 0.83 past a whole number, in the way the ship comes, stops it on that number, and no
    /// step falls on the edge.
    /// Each map has a way to its goal from (-6, -3), where a flight off the screen or the reload puts the ship back,
    /// and from wherever the ship stops on the goal before it.</summary>
    public static void LevelChanger()
    {
        Cam();
        var game = Obj("LevelChanger").AddComponent<LevelChanger>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        // each map: rocks as x, y pairs, then the goal
        float[][] maps =
        {
            new[] { 0.83f, -3, 0, 3.83f },
            new[] { -6.83f, 3, -6, -1.83f, 2.83f, -3, 2.83f, -0.17f },
            new[] { -6, 0.83f, -4.83f, -1, -3.17f, 0.83f },
            new[] { 6.83f, 0, -6, 2.83f, 6.83f, 2.83f },
            new[] { -3.83f, 2, -6, 3.83f, 0.83f, 3, 0, -1.83f, -3.83f, -1.83f },
            new[] { 4.83f, -1, -6, 1.83f, 4.83f, 1.83f },
            new[] { -4.83f, 1, -4, 3.83f, 2.83f, -3, 2.83f, 3 },
        };
        game.levels = new GameObject[maps.Length];
        for (int i = 0; i < maps.Length; i++)
        {
            var level = game.levels[i] = Obj("level" + i);
            float[] m = maps[i];
            for (int k = 0; k + 2 < m.Length; k += 2) Box("rock" + k / 2, level, m[k], m[k + 1]);
            Box("goal", level, m[m.Length - 2], m[m.Length - 1]);
            level.SetActive(i == 0);
        }

        var whiteBg = Sprite("whiteBg");
        whiteBg.transform.localScale = new Vector3(20, 12, 1);
        var spaceShip = Box("spaceShip", null, -6, -3, 0.8f, 0.8f);
        var ship = spaceShip.AddComponent<SpaceShipController>();
        ship.shipSprite = Sprite("shipSprite", spaceShip);
        string[] arrows = { "up", "right", "left", "down" };
        Vector2[] ways = { Vector2.up, Vector2.right, -Vector2.right, -Vector2.up };
        ship.shipArrow = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            ship.shipArrow[i] = Box(arrows[i], spaceShip, 1.2f * ways[i].x, 1.2f * ways[i].y, 0.6f, 0.6f, true);
            ship.shipArrow[i].transform.localPosition -= Vector3.forward;
        }
        ship.whiteBg = whiteBg;
        ship.goodEffect = Effect("goodEffect", 0.5f);
        ship.level = game;

        var find = Obj("FindTheWay").AddComponent<FindTheWay>();
        find.reloadButton = Box("reloadButton", null, 8.2f, 4.4f, 0.8f, 0.8f, true);
        find.spaceShip = spaceShip;
        find.whiteBg = whiteBg;
        find.arrow = Sprite("arrow", null, -4.5f, -3);
        find.ship = ship;
    }
}
