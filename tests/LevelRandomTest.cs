/*
 * Solves the random puzzle levels. Each puzzle shows a part turned by 90, 180 or 270 degrees,
 * which the rotate button turns, and numbered places to click. The test checks that four rotations
 * bring the part back upright and that a wrong place costs one life. Clicking each upright part's
 * own place then finishes the puzzles and wins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelRandomTest
{
    [Fact]
    public void TwoPuzzlesSolvedWinAfterAFullTurnAndAWrongPlace()
    {
        var play = new Play("LevelRandom", 1).Do("wait 0.1", "click button2");
        var first = Play.Find<PuzzleScript>();
        int index = first.puzzle_parts.CurrentChildIndex;
        Transform part = first.puzzle_parts.CurrentChild.transform;
        Assert.Contains(part.eulerAngles.z, new[] { 90f, 180f, 270f });

        Upright(play, part);
        play.Do("click rotate", "click rotate", "click rotate", "click rotate");
        Assert.InRange(part.eulerAngles.z, -1, 1);
        // (index + 1) % 10 is never the part's own place; index 9 gives place0. It is clicked
        // twice, yet only one life icon goes.
        play.Do($"click place{(index + 1) % 10}", $"click place{(index + 1) % 10}");
        Assert.Equal("bad", play.Sounds.Last());
        Assert.False(GameObject.Find("LifeHUD").transform.GetChild(2).gameObject.activeSelf);
        Assert.True(GameObject.Find("LifeHUD").transform.GetChild(1).gameObject.activeSelf);

        // The loop stops on a result or after 20 tries so a stuck game cannot loop forever.
        for (int n = 0; n < 20 && play.Result == "none"; n++)
        {
            var puzzle = Play.Find<PuzzleScript>();
            Upright(play, puzzle.puzzle_parts.CurrentChild.transform);
            int logs = play.Logs.Count;
            play.Do($"click place{puzzle.puzzle_parts.CurrentChildIndex}", "wait 1.1");
            // A new log means the puzzle was finished: its frame parts are fully opaque, and the 4
            // s wait lets the next puzzle come up.
            if (play.Logs.Count > logs)
            {
                Assert.All(puzzle.cadru_parts, p => Assert.Equal(1, p.GetComponent<SpriteRenderer>().color.a, 3));
                play.Do("wait 4");
            }
        }
        var second = Play.Find<PuzzleScript>();
        Assert.False(first.gameObject.activeSelf);
        // The second puzzle's name ends in a digit two above the first's, modulo 4; a first name
        // ending in 3 gives a second ending in 1.
        Assert.Equal((first.name[^1] - '0' + 2) % 4, second.name[^1] - '0');
        Assert.Equal(new[] { "2", "END LEVEL", "END LEVEL", "END GAME GOOD", "die: WIN" }, play.Logs);
        Assert.Equal(new[] { "bad", "good", "good" }, play.Sounds.Where(s => s != "click"));
        Assert.Equal("WIN", play.Result);
        play.NoErrors();
    }

    static void Upright(Play play, Transform part)
    {
        // At most four turns are made, stopping once the angle is no more than 1 degree.
        for (int turns = 0; turns < 4 && part.eulerAngles.z > 1; turns++) play.Do("click rotate");
        Assert.Equal(0, part.eulerAngles.z);
    }
}
