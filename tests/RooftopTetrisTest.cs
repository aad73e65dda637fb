/*
 * Plays the rooftop tetris game. The falling form's shadow follows the pointer over grid cells,
 * and a click or the down button drops the form, filling the cells under the shadow (child index
 * 2). Drop finds the first cell where the form fits, or where it lands on full cells, and drops it
 * there. The tests check that a misfit costs a life and logs, that filling the grid wins, and that
 * an early drop fills the cells under the shadow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RooftopTetrisTest
{
    [Fact]
    public void AMisfitCostsALifeAndAGridFilledByHoverAndClickWins()
    {
        var play = new Play("RooftopTetris", 1);
        var game = Play.Find<RooftopTetris>();
        // One grid to fill, so filling it ends the game.
        game.toAsk = 1;
        play.Do("wait 1");
        Drop(play, game, true);
        // A drop onto full cells gives the bad sound and the misfit log.
        Drop(play, game, false);
        Assert.Equal(new[] { "put", "bad" }, play.Sounds);
        Assert.Equal("FORM DOESN'T FIT", play.Logs.Single());
        Assert.False(game.lifeHUD.transform.GetChild(2).gameObject.activeSelf);

        // At most 20 drops, stopping when the game stops taking clicks.
        for (int n = 0; n < 20 && game.canClick; n++) Drop(play, game, true);
        play.Do("wait 1.5");
        Assert.Equal(new[] { "FORM DOESN'T FIT", "LEVEL DONE, CHANGE LEVEL", "END GAME GOOD", "die: WIN" }, play.Logs);
        Assert.Equal("good", play.Sounds.Last());
        Assert.Equal(0, game.proggresBar.localScale.y);
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }

    [Fact]
    public void AFormDroppedBeforeThePointerMeetsTheGridFillsTheCellsUnderItsShadow()
    {
        var play = new Play("RooftopTetris", 1).Do("wait 1");
        var game = Play.Find<RooftopTetris>();
        var cells = game.currentShadow.GetComponentsInChildren<SpriteController>()
            .Select(b => game.grid[3 + b.distanceFromMainspriteX][4 + b.distanceFromMainspriteY]).ToList();
        play.Do("click downButton", "wait 0.1");
        Assert.Equal("put", play.Sounds.Single());
        Assert.All(cells, c => Assert.Equal(2, c.CurrentChildIndex));
        // The filled total equals the shadow's cell count, so no other cell was filled.
        Assert.Equal(cells.Count, game.grid.Sum(row => row.elements.Count(c => c.CurrentChildIndex == 2)));
        play.NoErrors();
    }

    /// <summary>Moves the mouse onto the first cell where the falling form fits (or lies on full cells), sees its
    /// shadow there, and clicks to drop it.</summary>
    static void Drop(Play play, RooftopTetris game, bool fit)
    {
        var blocks = game.currentShadow.GetComponentsInChildren<SpriteController>();
        int rows = game.grid.Length, cols = game.grid[0].Length;
        for (int r = 0; r < rows; r++)
            for (int c = 0; c < cols; c++)
            {
                var cells = blocks.Select(b => (r: r + b.distanceFromMainspriteX, c: c + b.distanceFromMainspriteY)).ToList();
                // Cells are skipped when any block falls off the grid, or when "all empty" differs
                // from fit; a misfit needs at least one full cell.
                if (cells.Any(p => p.r < 0 || p.c < 0 || p.r >= rows || p.c >= cols)
                    || cells.All(p => game.grid[p.r][p.c].CurrentChildIndex == 0) != fit) continue;
                play.Do("at 8 4", "wait 0.02", $"point cell_{r}_{c}", "wait 0.02");
                // The shadow sits on the pointed cell, and the form above shares its x.
                Assert.Equal(game.grid[r][c].transform.position, game.currentShadow.transform.position);
                Assert.Equal(game.currentShadow.transform.position.x, game.currentForm.transform.position.x);
                // Each shadow block shows collisionColor exactly when the cell under it is full.
                for (int i = 0; i < blocks.Length; i++)
                    Assert.Equal(game.grid[cells[i].r][cells[i].c].CurrentChildIndex == 2,
                        blocks[i].GetComponent<SpriteRenderer>().color == game.collisionColor);
                play.Do($"click cell_{r}_{c}", "wait 0.1");
                // Only a fitting drop is checked for filled cells; a misfit changes none of them.
                if (fit) Assert.All(cells, p => Assert.Equal(2, game.grid[p.r][p.c].CurrentChildIndex));
                return;
            }
        Assert.Fail("no cell to drop on");
    }
}
