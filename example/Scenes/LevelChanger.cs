using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Seven maps of rocks and a goal (the first one shown). The spaceship starts bottom left with its four
    /// arrow buttons around it; each goal stops it where the next map starts.</summary>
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
            new[] { 0.85f, -3, 0, 3.85f },
            new[] { -6.85f, 3, -6, -1.85f },
            new[] { 6.85f, -1, 6, 3.85f, 1.15f, 3 },
            new[] { 2, -3.85f, 7.85f, -3 },
            new[] { 7, 2.85f, -3.85f, 2, -3, -2.85f },
            new[] { 4.85f, -2, 4, 1.85f },
            new[] { -4.85f, 1, -4, 3.85f, 3.85f, 3 },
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
