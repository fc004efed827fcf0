/*
 * Turns console lines into game input against the Engine host. Run picks a command by its first
 * word and word count through guarded switch cases, so a wrong count, an unknown name or an
 * unparsable number falls through to the unreadable message instead of throwing. Button finds a
 * click's script by reflection, and Show prints scene state from Engine.objects, public statics
 * and Engine.prefs without advancing time.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the main menu, then plays one typed command a line until the input ends or the
/// game quits. Each command but wait and show is followed by one frame.
/// </summary>
public static class Game
{
    static void Main()
    {
        // Makes the float, vector and pref values printed by Show use a dot for decimals whatever
        // the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Open(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Open(int scene)
    {
        Scenes.Register();
        Engine.Load(scene);
        Engine.Step();
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Null unless there are exactly three words and the third names an active object with a
        // Collider; enter, stay and exit then fall to the default message.
        var other = words.Length == 3 ? GameObject.Find(words[2])?.GetComponent<Collider>() : null;
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length == 2 && Button(words[1]) is MonoBehaviour script:
                script.GetType().GetMethod(words[1], Type.EmptyTypes).Invoke(script, null);
                Engine.Step();
                break;
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Engine.Step(key);
                break;
            case "enter" or "stay" or "exit" when other != null && GameObject.Find(words[1]) is GameObject target:
                // Builds the message name from the verb, so enter becomes OnTriggerEnter and exit
                // becomes OnTriggerExit.
                Engine.Send(target, "OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1), other);
                Engine.Step();
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                // Counts whole frames of Engine.frame: wait 0.5 runs 10 frames and wait 0.07
                // rounds 1.4 to 1. Time.timeScale is not applied, so game time passed shrinks with
                // it.
                for (int frame = 0; frame < Math.Round(seconds / Engine.frame); frame++) Engine.Step();
                break;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                Console.WriteLine("cannot read: " + line);
                break;
        }
    }

    /// <summary>The active script with a public method of that name, as a UI button calls it.</summary>
    static MonoBehaviour Button(string method) => Engine.objects.Where(o => o.activeSelf)
        .SelectMany(o => o.components.OfType<MonoBehaviour>())
        .FirstOrDefault(s => s.enabled && s.GetType().GetMethod(method, Type.EmptyTypes) != null);

    static void Show()
    {
        Console.WriteLine($"scene {Application.loadedLevel} {Application.loadedLevelName}");
        foreach (var o in Engine.objects.Where(o => o.activeSelf))
        {
            var disabled = o.components.OfType<Behaviour>().Where(b => !b.enabled).Select(b => $", {b.GetType().Name} disabled");
            Console.WriteLine($"  {o.name} at {o.transform.position} turned {o.transform.eulerAngles}{string.Concat(disabled)}");
            foreach (var text in o.components.OfType<Text>().Where(t => t.enabled)) Console.WriteLine($"    text \"{text.text}\"");
            foreach (var p in o.components.OfType<Animator>().SelectMany(a => a.parameters)) Console.WriteLine($"    animator {p.Key} = {p.Value}");
        }
        // Public static fields of every type in menuController's assembly, which Engine.Load keeps
        // across scenes.
        var statics = typeof(menuController).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static));
        foreach (var field in statics)
        {
            var value = field.GetValue(null);
            // A destroyed Component compares equal to null through Object's == and prints none, as
            // a null field does.
            Console.WriteLine($"  {field.DeclaringType.Name}.{field.Name} = {(value is Component c ? (c == null ? "none" : c.gameObject.name) : value ?? "none")}");
        }
        Console.WriteLine($"  timeScale {Time.timeScale}, volume {AudioListener.volume}");
        foreach (var pref in Engine.prefs) Console.WriteLine($"  pref {pref.Key} = {pref.Value}");
    }
}
