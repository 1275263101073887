// Stand-in for Unity's built-in components the scripts use: SpriteRenderer, AudioSource, Camera
// and Animator (its parameters, and the clip events the start gives a trigger).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class SpriteRenderer : Behaviour
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1, pitch = 1;
    public bool loop;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Camera : Behaviour
{
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
}

public class Animator : Behaviour
{
    private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
    private readonly Dictionary<string, List<(float time, string method)>> clipEvents = new Dictionary<string, List<(float, string)>>();
    /// <summary>Every trigger set, in order (for the start and tests to read).</summary>
    public readonly List<string> triggers = new List<string>();

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    /// <summary>A float parameter only blends what the renderer would draw.</summary>
    public void SetFloat(string name, float value) { }
    public IEnumerable<string> SetBools => bools.Where(p => p.Value).Select(p => p.Key);

    public void SetTrigger(string name)
    {
        triggers.Add(name);
        if (!clipEvents.TryGetValue(name, out var events)) return;
        foreach (var (time, method) in events)
        {
            double due = Engine.now + time;
            if (time <= 0) gameObject.SendMessage(method);
            else Engine.AddTimer(() =>
            {
                if (Engine.now < due - 1e-6) return false;
                if (this && gameObject.activeInHierarchy) gameObject.SendMessage(method);
                return true;
            });
        }
    }

    /// <summary>The start's part: the clip a trigger plays calls method on this object after time seconds, as an animation event.</summary>
    public void AddClipEvent(string trigger, float time, string method)
    {
        if (!clipEvents.TryGetValue(trigger, out var events)) clipEvents[trigger] = events = new List<(float, string)>();
        events.Add((time, method));
    }
}
