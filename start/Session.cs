using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A run of the game: builds the story scene, runs the frames and carries out the commands.
/// </summary>
public static class Session
{
    public const string Help = "commands: wait S | tap | key escape | call OBJECT METHOD [ARG..] | show | pause | quit";

    /// <summary>Starts a new run whose save file is dataFolder/UserDataInfo; its first dialog opens in the second frame.</summary>
    public static void Start(string dataFolder)
    {
        Engine.Reset();
        // Both paths share the one Data folder.
        Application.dataPath = Path.Combine(dataFolder, "Data");
        Application.persistentDataPath = Application.dataPath;
        SceneManager.sceneBuilder = Scenes.Build;
        Engine.Build(() => Scenes.Build("Story"));
        Engine.Frame();
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // Sixty frames per second of wait, rounded to the nearest whole frame, ties to even: 0.5
        // runs 30 frames, zero or less none. Stops early once the game quits.
        for (int i = (int)Math.Round(seconds * 60); i > 0 && !Engine.quit; i--)
            Engine.Frame();
    }

    public static void Run(string line, TextWriter output)
    {
        // Extra spaces are ignored; a blank line leaves no words and does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            // Needs one number with a dot for decimals; anything else falls to the help line.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                break;
            case "tap":
                Input.Tap();
                Engine.Frame();
                break;
            case "key" when words.Length == 2 && words[1] == "escape":
                Input.PressKey(KeyCode.Escape);
                Engine.Frame();
                break;
            case "call" when words.Length >= 3:
                Call(words[1], words[2], words.Skip(3).ToArray(), output);
                break;
            case "show":
                Show(output);
                break;
            case "pause":
                // Pauses and resumes with no frame in between.
                Engine.Broadcast("OnApplicationPause", true);
                Engine.Broadcast("OnApplicationPause", false);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                output.WriteLine(Help);
                break;
        }
    }

    /// <summary>A button press: calls the method on the components of the scene object.</summary>
    public static void Call(string objectName, string method, string[] args, TextWriter output)
    {
        GameObject target = GameObject.Find(objectName);
        // An unknown object gives no calls. Every public instance method of that name and argument
        // count, on every component, is a candidate, so overloads and several components may all
        // be called.
        var calls = target == null ? Enumerable.Empty<(Component, MethodInfo)>() :
            target.GetComponents<Component>()
                .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name == method && m.GetParameters().Length == args.Length).Select(m => (c, m)));
        bool called = false;
        foreach (var (component, m) in calls.ToList())
        {
            object[] values;
            // A format or overflow error skips only this method; other conversion errors
            // propagate.
            try { values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray(); }
            catch (SystemException e) when (e is FormatException || e is OverflowException) { continue; }
            // An exception from the method comes wrapped in a TargetInvocationException.
            m.Invoke(component, values);
            called = true;
        }
        if (!called)
            output.WriteLine($"no {method} with {args.Length} argument(s) on {objectName}");
    }

    /// <summary>The screen: every active text with content, and every animator's set bools.</summary>
    public static void Show(TextWriter output)
    {
        // Only enabled texts with non-empty content are listed.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text.Length > 0))
            output.WriteLine($"{text.name}: {text.text}");
        foreach (var animator in UnityEngine.Object.FindObjectsOfType<Animator>().Where(a => a.SetBools.Any()))
            output.WriteLine($"{animator.name} [{string.Join(", ", animator.SetBools)}]");
    }
}
