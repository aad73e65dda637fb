using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>One builder a game, named after the game's main script; each file of Scenes/ holds one.</summary>
public static partial class Scenes
{
    public static readonly Dictionary<string, Action> Games = typeof(Scenes)
        .GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
        .ToDictionary(m => m.Name, m => (Action)m.CreateDelegate(typeof(Action)));
}
