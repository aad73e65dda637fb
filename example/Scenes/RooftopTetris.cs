/*
 * Builds the RooftopTetris scene. It creates the game component with sounds, effects and a down
 * button whose controller points back to the game, then two screens 18 apart with a move target at
 * -18. Under the first screen it places a 5 by 6 grid of three-state cells. Each of thirteen shape
 * strings then yields a solid form prefab and a trigger shadow prefab built from the same block
 * offsets. RoofCell spaces grid cells, their colliders and form blocks alike, which keeps one
 * block offset equal to one grid cell.
 */
using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Spacing of cells and blocks, and the size of each state's collider.
    /// </summary>
    const float RoofCell = 1.2f;

    /// <summary>A roof grid of 5 rows by 6 cells (ObjectSequences cell_ROW_COL: 0 empty, 1, 2 full) on the first of two
    /// screens; thirteen form prefabs and their shadows, each a block a cell, shaped as the game fills the grid.</summary>
    public static void RooftopTetris()
    {
        Cam();
        var game = Obj("RooftopTetris").AddComponent<RooftopTetris>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.putFX = Clip("put");
        game.goodEffectPrefab = Effect("goodEffect");
        game.badEffectPrefab = Effect("badEffect");
        game.downButton = Box("downButton", null, -7, -3.5f);
        game.downButton.AddComponent<DownButtonController>().mainScript = game;
        // The second screen is 18 to the right, and the move target is 18 to the left.
        game.screens = new[] { Obj("screen0").transform, Obj("screen1", null, 18).transform };
        game.screenToMoveTo = Obj("screenToMoveTo", null, -18).transform;
        game.proggresBar = Sprite("proggresBar", null, 8, 0).transform;
        var grid = Obj("grid", game.screens[0].gameObject);
        game.gridTransform = grid.transform;
        game.grid = new MultiDimensionalSpriteArray[5];
        for (int r = 0; r < game.grid.Length; r++)
        {
            game.grid[r] = new MultiDimensionalSpriteArray { elements = new ObjectSequence[6] };
            for (int c = 0; c < 6; c++)
            {
                // Column 0 lands at x -3.0 and column 5 at 3.0. Row 0 is at y 2 and row 4 at -2.8.
                var cell = Seq($"cell_{r}_{c}", grid, (c - 2.5f) * RoofCell, 2 - r * RoofCell, 3, "state");
                foreach (var state in cell.children)
                {
                    // Each state's collider covers exactly one cell.
                    state.AddComponent<BoxCollider2D>().size = Vector2.one * RoofCell;
                    state.transform.localPosition = new Vector3(0, 0, -0.1f);
                }
                game.grid[r].elements[c] = cell;
            }
        }

        // each shape: pairs of (row, column) offsets from the main block, plus one
        string[] shapes = { "1121", "1112", "011121", "101112", "011112", "111221", "101121", "011110",
            "11122122", "11100112", "11011221", "11102112", "11011021" };
        game.formPrefabs = new GameObject[shapes.Length];
        game.shadowPrefabs = new GameObject[shapes.Length];
        for (int k = 0; k < shapes.Length; k++)
        {
            var form = game.formPrefabs[k] = Prefab("form" + k);
            form.tag = "form";
            // The form's collider is solid, while the shadow's below is a trigger.
            form.AddComponent<BoxCollider2D>();
            var shadow = game.shadowPrefabs[k] = Prefab("shadow" + k);
            shadow.tag = "shadow";
            shadow.AddComponent<BoxCollider2D>().isTrigger = true;
            shadow.AddComponent<ShadowController>();
            for (int i = 0; i < shapes[k].Length; i += 2)
            {
                // The digits are one-based. For "011121" the pairs give rows -1, 0 and 1 in column
                // 0: three blocks stacked vertically at y 1.2, 0 and -1.2.
                int row = shapes[k][i] - '1', col = shapes[k][i + 1] - '1';
                // A larger row goes down, so y is negated.
                Sprite("block" + i / 2, form, col * RoofCell, -row * RoofCell);
                var block = Sprite("block" + i / 2, shadow, col * RoofCell, -row * RoofCell).AddComponent<SpriteController>();
                // distanceFromMainspriteX receives the row offset and distanceFromMainspriteY the
                // column offset.
                block.distanceFromMainspriteX = row;
                block.distanceFromMainspriteY = col;
            }
        }
        // Red at half alpha.
        game.collisionColor = new Color(1, 0, 0, 0.5f);
    }
}
