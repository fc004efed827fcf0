using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens the start's scenes on a clean save and plays typed lines as the start does.</summary>
public abstract class Play
{
    protected static void Open(int scene, params (string key, object value)[] prefs)
    {
        Engine.prefs.Clear();
        foreach (var (key, value) in prefs) Engine.prefs[key] = value;
        Printed(() => Game.Open(scene));
    }

    /// <summary>Plays the lines and returns what the game printed.</summary>
    protected static string Lines(params string[] lines) => Printed(() => Array.ForEach(lines, Game.Run));

    static string Printed(Action action)
    {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); } finally { Console.SetOut(console); }
        return printed.ToString();
    }

    protected static GameObject Get(string name) => Engine.objects.First(o => o.name == name);
    protected static bool Shown(string name) => Get(name).activeSelf;

    /// <summary>Asserts that the objects named first are active and those named second are not.</summary>
    protected static void Shows(string shown, string hidden = "")
    {
        foreach (var name in shown.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Assert.True(Shown(name), name + " is hidden");
        foreach (var name in hidden.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Assert.False(Shown(name), name + " is shown");
    }

    protected static T Script<T>() => Engine.objects.Select(o => o.GetComponent<T>()).First(s => s != null);

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");
}
