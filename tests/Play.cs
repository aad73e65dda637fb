using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

// the engine stand-in is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays a game of the example as a player does, through its runner, keeping what it prints.</summary>
public class Play
{
    public readonly List<string> Lines = new List<string>();

    public Play(string game, int seed = 1)
    {
        // A new Play takes the engine output for itself, so an earlier Play stops collecting
        // lines.
        Engine.Output = Lines.Add;
        Runner.Start(game, seed);
    }

    public Play Do(params string[] commands)
    {
        // Commands run in the order given, and a "wait" moves game time on.
        foreach (var c in commands) Runner.Execute(c);
        return this;
    }

    /// <summary>The Debug.Log messages, without their time.</summary>
    public List<string> Logs => Lines.Where(l => l.Contains(" log ")).Select(l => l.Substring(l.IndexOf(" log ") + 5)).ToList();
    /// <summary>
    /// A line reads "&lt;time&gt; sound &lt;name&gt;", and 7 skips " sound ".
    /// </summary>
    public List<string> Sounds => Lines.Where(l => l.Contains(" sound ")).Select(l => l.Substring(l.IndexOf(" sound ") + 7)).ToList();
    public string Result => Runner.Result();
    /// <summary>
    /// A line counts as an error when it contains " error ".
    /// </summary>
    public void NoErrors() => Assert.DoesNotContain(Lines, l => l.Contains(" error "));

    /// <summary>
    /// Throws when no such component exists.
    /// </summary>
    public static T Find<T>() where T : Component => Object.FindObjectsOfType<T>().First();

    /// <summary>The icons of the scene's LifeHUD still shown.</summary>
    public static int Lives => Find<LifeHUD>().transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    /// <summary>The number that digit sequences show, hidden ones left out.</summary>
    public static int Number(IEnumerable<ObjectSequence> digits) =>
        digits.Where(d => d.gameObject.activeSelf).Aggregate(0, (n, d) => n * 10 + d.CurrentChildIndex);
}
