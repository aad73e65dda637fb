/*
 * Builds the double-trouble scene with a camera and a manager holding lives, sounds, a trigger
 * replay box and one level per text map. DoubleTroubleLevel reads each map string as a grid row,
 * top first, and each character as a column. It adds a clickable cell at every position and turns
 * the letters into Tup and Porc, walls, obstacles, stars and end marks. Every level gets the
 * manager as mainScript and the shared effects, then is switched off.
 */
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Two inactive levels used as prefabs, each a 4x6 grid of clickable cells cell_ROW_COL (row 0 on top)
    /// with Tup (Porc under it, a little down right) on the start cell, walls, obstacles of three variants, a star and
    /// the two end marks, all behind the cells.</summary>
    public static void DoubleTroubleLevelManager()
    {
        Cam();
        var game = Obj("DoubleTroubleLevelManager").AddComponent<DoubleTroubleLevelManager>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.clickFX = Clip("click");
        game.replayButton = Box("replayButton", null, 7.5f, -4, 1, 1, true);
        var good = Effect("goodEffect", 0.5f);
        var bad = Effect("badEffect", 0.5f);
        // S start, E end, * star, W wall, O obstacle
        string[][] maps =
        {
            new[] { "..W..E", ".O..W.", "...W..", "S.*..." },
            new[] { "E..O.S", ".W..W.", "..*O..", "W....." },
        };
        // The level count follows the number of maps, so adding a map adds a level.
        game.levels = new DoubleTrouble[maps.Length];
        for (int i = 0; i < maps.Length; i++)
        {
            var level = game.levels[i] = DoubleTroubleLevel("level" + i, maps[i]);
            level.mainScript = game;
            level.goodEffectPrefab = good;
            level.badEffectPrefab = bad;
            level.gameObject.SetActive(false);
        }
    }

    static DoubleTrouble DoubleTroubleLevel(string name, string[] map)
    {
        // The level root sits 0.5 lower, so the whole grid is shifted down by that much.
        var root = Obj(name, null, 0, -0.5f);
        var level = root.AddComponent<DoubleTrouble>();
        // Here x counts rows and y counts columns, so cells[row].elements[column] matches the
        // cell_ROW_COL names.
        level.grid = new GridRep { cells = new GridRow[map.Length] };
        var marks = new Dictionary<char, List<GameObject>> { ['W'] = new(), ['O'] = new(), ['*'] = new(), ['E'] = new() };
        for (int x = 0; x < map.Length; x++)
        {
            level.grid.cells[x] = new GridRow { elements = new GameObject[map[x].Length] };
            for (int y = 0; y < map[x].Length; y++)
            {
                // With 1.5-unit cells, six columns run from x -3.75 to 3.75 and four rows from y
                // 2.25 to -2.25. Level0's S at row 3, column 0 lands at (-3.75, -2.25).
                float px = -3.75f + 1.5f * y, py = 2.25f - 1.5f * x;
                level.grid.cells[x].elements[y] = Box($"cell_{x}_{y}", root, px, py, 1.5f, 1.5f);
                char c = map[x][y];
                if (c == 'S')
                {
                    var tup = Circle("tup", root, px, py, 0.2f, true);
                    // Porc is Tup's child, offset (0.3, -0.3), so it moves with Tup.
                    // SuriCoordonates keeps the row in xCoord and the column in yCoord.
                    level.suris = new[] { tup, Circle("porc", tup, 0.3f, -0.3f, 0.2f, true) };
                    level.suriCoord = tup.AddComponent<SuriCoordonates>();
                    level.suriCoord.xCoord = x;
                    level.suriCoord.yCoord = y;
                }
                else if (c == 'O')
                {
                    // Obstacles are numbered by how many came before them in the scan, as
                    // obstacle0 and obstacle1, and each has three variant children.
                    var obstacle = Seq("obstacle" + marks[c].Count, root, px, py, 3, "variant").gameObject;
                    var box = obstacle.AddComponent<BoxCollider2D>();
                    box.size = new Vector2(0.6f, 0.6f);
                    box.isTrigger = true;
                    marks[c].Add(obstacle);
                }
                else if (c != '.')
                {
                    string kind = c == 'W' ? "wall" : c == '*' ? "star" : "end";
                    marks[c].Add(Box(kind + marks[c].Count, root, px, py, 0.6f, 0.6f, true));
                    // Each E also adds a smaller "end1" box offset down and to the right, so one E
                    // puts two entries in ends, as end0 and end1.
                    if (c == 'E') marks[c].Add(Box("end1", root, px + 0.3f, py - 0.3f, 0.3f, 0.3f, true));
                }
            }
        }
        // The marks move one unit in z, further from the camera at z -10 than the cells at z 0.
        foreach (var list in marks.Values)
            foreach (var mark in list) mark.transform.localPosition += Vector3.forward;
        // Each array keeps the row-by-row scan order of the map.
        level.walls = marks['W'].ToArray();
        level.obstacles = marks['O'].ToArray();
        level.stars = marks['*'].ToArray();
        level.ends = marks['E'].ToArray();
        return level;
    }
}
