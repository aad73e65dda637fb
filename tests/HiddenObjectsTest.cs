/*
 * Plays HiddenObjects through two pictures, clicking every hidden thing that carries a
 * SequenceMouseEvent. Slots are the other ObjectSequence objects in the same picture, those
 * without a SequenceMouseEvent, and they must show the same child indexes as the things. Each
 * clicked thing is hidden and its shown child's name is logged. Once all things are found, the
 * slots are fully opaque and the level ends.
 */
using System.Linq;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class HiddenObjectsTest
{
    [Fact]
    public void BothPicturesClearedWinAndAClickOnNothingSoundsBad()
    {
        // A click on the Levels holder rather than on a thing logs wrong click and plays bad.
        var play = new Play("HiddenObjects", 13).Do("wait 1", "click Levels");
        Assert.Equal("wrong click", play.Logs.Last());
        Assert.Equal("bad", play.Sounds.Last());
        var pictures = new System.Collections.Generic.List<string>();
        for (int level = 0; level < 2; level++)
        {
            var things = Object.FindObjectsOfType<SequenceMouseEvent>().Select(m => m.GetComponent<ObjectSequence>()).ToList();
            var slots = things[0].transform.parent.parent.GetComponentsInChildren<ObjectSequence>()
                .Where(s => s.GetComponent<SequenceMouseEvent>() == null).ToList();
            // Things and slots are compared pair by pair, in the order they were found.
            Assert.Equal(things.Select(t => t.CurrentChildIndex), slots.Select(s => s.CurrentChildIndex));
            pictures.Add(things[0].transform.parent.parent.name);
            foreach (var t in things)
            {
                play.Do($"click {pictures[level]}/{t.transform.parent.name}/{t.name}", "wait 1.1");
                // The log line skipped here is END LEVEL GOOD, which follows the last thing's
                // name.
                Assert.Equal(t.CurrentChild.name, play.Logs.Last(l => l != "END LEVEL GOOD"));
                Assert.False(t.gameObject.activeSelf);
            }
            Assert.All(slots, s => Assert.Equal(1f, s.CurrentChild.GetComponent<SpriteRenderer>().color.a, 2));
            Assert.Equal("END LEVEL GOOD", play.Logs.Last());
            Assert.Equal(level == 0 ? "none" : "WIN", play.Do("wait 3").Result);
        }
        // The two levels show different pictures.
        Assert.NotEqual(pictures[0], pictures[1]);
        Assert.Equal("END GAME GOOD", play.Logs[^2]);
        // Eight good sounds across both pictures, and only the one bad sound from the first click.
        Assert.Equal(8, play.Sounds.Count(s => s == "good"));
        Assert.Single(play.Sounds, "bad");
        play.NoErrors();
    }
}
