// Stand-in for Unity's static services: Time, Input, Random, Screen, Application, Debug,
// Resources and JsonUtility (handed on to System.Text.Json with fields included).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine;

public static class Time
{
    public static float deltaTime => 1f / 60f;
    public static float time => (float)Engine.now;
}

public enum TouchPhase { Began }

public enum KeyCode { Escape }

public struct Touch
{
    public TouchPhase phase;
    public int fingerId;
}

public static class Input
{
    private static readonly List<Touch> touches = new List<Touch>();
    private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

    public static bool multiTouchEnabled { get; set; }
    public static int touchCount => touches.Count;
    public static Touch GetTouch(int index) => touches[index];
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

    /// <summary>The start's part: a finger touches the screen in the next frame.</summary>
    public static void Tap() => touches.Add(new Touch { phase = TouchPhase.Began });

    /// <summary>The start's part: a key goes down in the next frame.</summary>
    public static void PressKey(KeyCode key) => keys.Add(key);

    internal static void EndFrame()
    {
        touches.Clear();
        keys.Clear();
    }
}

public static class Random
{
    private static readonly System.Random random = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
}

public static class Screen
{
    public static int sleepTimeout { get; set; }

    /// <summary>The phone's screen is the host's part: nothing here is drawn.</summary>
    public static void SetResolution(int width, int height, bool fullscreen) { }
}

public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }

public static class Application
{
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    /// <summary>Set by the start; the save file goes beside this folder, as in a Unity player.</summary>
    public static string dataPath { get; set; } = "Data";
    public static string persistentDataPath { get; set; } = "Data";
    public static int targetFrameRate { get; set; }
    /// <summary>As in a build that no store checks: the check is not available, the build counts as genuine.</summary>
    public static bool genuine { get; set; } = true;
    public static bool genuineCheckAvailable { get; set; }

    public static void Quit()
    {
        Engine.Broadcast("OnApplicationQuit");
        Engine.quit = true;
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Resources
{
    private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

    /// <summary>The start's part: what the build's Resources folder would hold.</summary>
    public static void Register(string path, Object asset) => assets[path] = asset;

    internal static void Clear() => assets.Clear();
}

public static class JsonUtility
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers =
            {
                // Unity's serializer makes objects without calling a constructor that takes arguments.
                info =>
                {
                    if (info.Kind == JsonTypeInfoKind.Object && info.Type.GetConstructor(Type.EmptyTypes) == null)
                        info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
                },
            },
        },
    };
    private static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

    public static string ToJson(object obj) => ToJson(obj, false);
    public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
}
