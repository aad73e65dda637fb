/*
 * Checks the BriddgeScript game by clicking the pieces of each bridge. Path builds a
 * grandparent/parent/name string for a piece so a click command can name it. The first test reads
 * the shape announced on each of the three bridges and clicks its six pieces in order. On the
 * first bridge it also makes one out-of-order click and one wrong-shape click, and the game still
 * ends in a win. The second test checks where the two foots land when pieces are clicked close
 * together.
 */
using System.Linq;
using EduUtils.Events;
using UnityEngine;
using Xunit;

public class BriddgeScriptTest
{
    static string Path(Transform t) => t.parent.parent.name + "/" + t.parent.name + "/" + t.name;

    [Fact]
    public void ThreeBridgesCrossedWinAfterOneOutOfOrderAndOneWrongShapeClick()
    {
        var play = new Play("BriddgeScript", 1).Do("wait 3");
        var game = Play.Find<BriddgeScript>();
        for (int b = 0; b < 3; b++)
        {
            var shapes = game.briddges[b].GetComponent<PassTheBridgeSafely>().Shapes;
            // shapesIndex selects the shape whose name the last sound announced, as say_ plus that
            // name.
            Assert.Equal("say_" + shapes[game.shapesIndex].name, play.Sounds.Last());
            // The box camera is centred on the current bridge in x, to two decimals.
            Assert.Equal(game.briddges[b].transform.position.x, game.boxCamera.transform.position.x, 2);
            var good = shapes[game.shapesIndex].GetComponentsInChildren<MouseEventSystem>()
                .Select(m => Path(m.transform)).ToList();
            Assert.Equal(6, good.Count);
            if (b == 0)
            {
                var wrong = shapes.Where(s => s != shapes[game.shapesIndex])
                    .SelectMany(s => s.GetComponentsInChildren<MouseEventSystem>()).First();
                // good[1] is clicked before good[0], then a piece of another shape is clicked
                // twice. Only the last two log lines, Bad Click and Bad, are checked.
                play.Do("click " + good[1], "click " + Path(wrong.transform), "click " + Path(wrong.transform));
                Assert.Equal(new[] { "Bad Click", "Bad" }, play.Logs.TakeLast(2));
                Assert.Equal("bad", play.Sounds.Last());
            }
            foreach (var piece in good) play.Do("click " + piece, "wait 0.6");
            // Only the last piece of the third bridge turns the result to WIN.
            Assert.Equal(b < 2 ? "none" : "WIN", play.Result);
            play.Do("wait 2.5");
        }
        Assert.Equal(18, play.Logs.Count(l => l == "Good Click"));
        Assert.Contains("END GAME GOOD", play.Logs);
        Assert.Single(play.Sounds, "bad");
        // The single bad sound from the wrong shape is the only life lost, leaving 2.
        Assert.Equal(2, Play.Lives);
        play.NoErrors();
    }

    [Fact]
    public void TwoPiecesSteppedOnWithinHalfASecondEachTakeAFoot()
    {
        var play = new Play("BriddgeScript", 1).Do("wait 3");
        var game = Play.Find<BriddgeScript>();
        var pass = game.briddges[0].GetComponent<PassTheBridgeSafely>();
        var good = pass.Shapes[game.shapesIndex].GetComponentsInChildren<MouseEventSystem>().Select(m => m.transform).ToList();
        play.Do("click " + Path(good[0]), "wait 0.6", "click " + Path(good[1]), "click " + Path(good[2]), "wait 0.6");
        // good[1] and good[2] are clicked with no wait between them. The first foot ends on
        // good[2] and the second foot on good[1].
        Assert.Equal(good[2].position, pass.foots[0].transform.position);
        Assert.Equal(good[1].position, pass.foots[1].transform.position);
        play.NoErrors();
    }
}
