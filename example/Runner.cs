// The start: it does the engine's loading part. It builds the chosen game's scene in code, seeds Random,
// then drives the engine stand-in's frame loop with the commands typed on standard input and prints what happens.
using System;
using System.Globalization;
using System.Linq;
using EduUtils.Interface;
using UnityEngine;

public static class Runner
{
    /// <summary>
    /// Start fills this from the built scene, and Result reads it. Until Start runs it is empty, so
    /// Result gives none.
    /// </summary>
    static MainGameScript[] mainScripts = new MainGameScript[0];

    public static int Main(string[] args)
    {
        // With no game name or an unknown one, the sorted game names go to standard error and the
        // program exits with code 2 before building anything.
        if (args.Length == 0 || !Scenes.Games.ContainsKey(args[0]))
        {
            Console.Error.WriteLine("games: " + string.Join(" ", Scenes.Games.Keys.OrderBy(k => k)));
            return 2;
        }
        // The optional second argument is the Random seed, parsed with int.Parse; it defaults to
        // 1.
        Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 1);
        // Each line of standard input is one command, run in order until input ends; the result
        // line follows.
        for (string line; (line = Console.ReadLine()) != null;) Execute(line);
        Console.WriteLine("result " + Result());
        return 0;
    }

    public static void Start(string game, int seed)
    {
        Engine.Reset();
        // Seeding comes before the builder runs, so random choices made while building also follow
        // the seed.
        UnityEngine.Random.InitState(seed);
        Scenes.Games[game]();
        // The lookup runs once, after building, so a MainGameScript added later is not seen by
        // Result.
        mainScripts = UnityEngine.Object.FindObjectsOfType<MainGameScript>();
    }

    /// <summary>WIN or LOSE once the game's die was called, else none.</summary>
    public static string Result() =>
        mainScripts.Where(m => m.gameIsDead).Select(m => m.result.ToString()).FirstOrDefault() ?? "none";

    public static void Execute(string line)
    {
        // Null separators split on whitespace, and RemoveEmptyEntries drops runs of spaces. A
        // blank line or one starting with # does nothing.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            GameObject target = null;
            // These commands find their object by name first. "point" with no name throws
            // IndexOutOfRangeException on w[1], which is reported as a bad command.
            if ((w[0] == "point" || w[0] == "click" || w[0] == "press" || (w[0] == "show" && w.Length > 1))
                && (target = GameObject.Find(w[1])) == null)
            {
                Engine.Print("no object " + w[1]);
                return;
            }
            switch (w[0])
            {
                case "wait": Engine.Run(Number(w[1])); break;
                case "at": Aim(new Vector3(Number(w[1]), Number(w[2]))); break;
                case "point": Aim(target.transform.position); break;
                // A click presses and releases on two consecutive steps by jumping into release. A
                // press leaves the button down until a later release.
                case "click":
                case "press":
                    Aim(target.transform.position);
                    Engine.mouseButton = true;
                    Engine.Step();
                    if (w[0] == "click") goto case "release";
                    break;
                case "release":
                    Engine.mouseButton = false;
                    Engine.Step();
                    break;
                case "key":
                    // An unknown key name makes Enum.Parse throw ArgumentException, which is
                    // caught below. The key is held for the given seconds, then removed.
                    var key = Enum.Parse<KeyCode>(w[1]);
                    float seconds = Number(w[2]);
                    Engine.keys.Add(key);
                    Engine.Run(seconds);
                    Engine.keys.Remove(key);
                    break;
                case "show":
                    // Bare "show" walks every scene root, using each root's name as its path. With
                    // a name, only the found object is shown, under the name as typed.
                    foreach (var root in target == null ? Engine.SceneRoots : new[] { target })
                        Show(root, target == null ? root.name : w[1]);
                    break;
                default: Engine.Print("unknown command: " + line.Trim()); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Engine.Print("bad command: " + line.Trim());
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Camera.main has to exist, so each scene builder makes a camera tagged MainCamera.
    /// </summary>
    static void Aim(Vector3 world) => Engine.mouseScreenPosition = Camera.main.WorldToScreenPoint(world);

    /// <summary>One object a line: path, on/off, position, scale, z angle, a sequence's child, a sprite's alpha,
    /// whether an Animator runs;
    /// the inside of an inactive object is left out.</summary>
    static void Show(GameObject go, string path)
    {
        Transform t = go.transform;
        // World position and lossyScale include every parent's transform.
        Vector3 p = t.position, s = t.lossyScale;
        string line = FormattableString.Invariant(
            $"show {path} {(go.activeSelf ? "on" : "off")} ({p.x:0.00}, {p.y:0.00}) scale ({s.x:0.00}, {s.y:0.00}) z {t.eulerAngles.z:0}");
        var sequence = go.GetComponent<EduUtils.Visual.ObjectSequence>();
        if (sequence != null) line += " child " + sequence.CurrentChildIndex;
        var sprite = go.GetComponent<SpriteRenderer>();
        // Alpha appears only below 0.995: alpha 1 is left out, and 0.3 prints as 0.30.
        if (sprite != null && sprite.color.a < 0.995f) line += FormattableString.Invariant($" alpha {sprite.color.a:0.00}");
        if (sprite != null && !sprite.enabled) line += " hidden";
        var animator = go.GetComponent<Animator>();
        if (animator != null) line += animator.enabled ? " animating" : " still";
        Engine.Print(line);
        // Children are listed only under an object whose own activeSelf is on.
        if (go.activeSelf)
            foreach (Transform child in t) Show(child.gameObject, path + "/" + child.name);
    }
}
