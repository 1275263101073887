// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members the game's scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// In this stub, Destroy accepts only a GameObject: a component or asset passed in fails at the
/// cast, unlike Unity, which also removes a single component or asset.
/// </summary>
public class Object
{
    private string ownName;
    internal bool destroyed;

    public string name
    {
        get => this is Component c ? c.gameObject.ownName : ownName;
        set { if (this is Component c) c.gameObject.ownName = value; else ownName = value; }
    }

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;

    public static Object Instantiate(Object original) => Engine.Clone(original);

    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

    /// <summary>Destroys an object with its children; its scripts stop.</summary>
    public static void Destroy(Object obj)
    {
        var go = (GameObject)obj;
        go.transform.SetParent(null);
        Engine.Destroy(go);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        Engine.Root(target is Component c ? c.gameObject : (GameObject)target).kept = true;
    }

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool inScene = true, kept;
    private bool active = true;
    public int layer;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active == value) return;
        bool was = activeInHierarchy;
        active = value;
        if (was != activeInHierarchy) Engine.Activate(this, value);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        components.Add(c);
        Engine.Created(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>
    /// A name containing a slash is compared whole here, unlike Unity, which reads it as a path
    /// down the hierarchy.
    /// </summary>
    public static GameObject Find(string name) =>
        Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public void SendMessage(string methodName)
    {
        foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    /// <summary>
    /// Components on inactive children are included here, unlike Unity, whose call without
    /// includeInactive skips inactive objects.
    /// </summary>
    public T[] GetComponentsInChildren<T>() =>
        transform.Hierarchy().SelectMany(t => t.gameObject.components).OfType<T>().ToArray();
}

public class Behaviour : Component
{
    private bool isEnabled = true;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            if (isEnabled == value) return;
            isEnabled = value;
            if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) Engine.Call(b, value ? "OnEnable" : "OnDisable");
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

    public Coroutine StartCoroutine(string methodName, object value)
    {
        var m = Engine.Method(GetType(), methodName);
        var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        return Engine.StartCoroutine(this, routine, methodName);
    }

    public void StopCoroutine(string methodName) =>
        Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName).ToList().ForEach(c => c.Stop());

    public void StopCoroutine(Coroutine routine) => routine.Stop();

    public void StopAllCoroutines() =>
        Engine.coroutines.Where(c => c.owner == this).ToList().ForEach(c => c.Stop());

    public static void print(object message) => Debug.Log(message);
}

public class Transform : Component
{
    private Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 position;

    public Transform parent
    {
        get => parentTransform;
        set => SetParent(value, true);
    }

    /// <summary>
    /// worldPositionStays is ignored and position is not changed by reparenting, unlike Unity,
    /// which keeps the local position when the flag is false.
    /// </summary>
    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        parentTransform?.children.Remove(this);
        parentTransform = newParent;
        newParent?.children.Add(this);
    }

    public void SetParent(Transform newParent) => SetParent(newParent, true);

    /// <summary>
    /// Only direct children are matched, by exact name, unlike Unity, which also accepts a
    /// slash-separated path.
    /// </summary>
    public Transform Find(string childName) => children.FirstOrDefault(t => t.name == childName);

    public void Translate(Vector3 translation) => position += translation;

    internal IEnumerable<Transform> Hierarchy() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Hierarchy()));
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string methodName;
    internal bool done;
    internal object waitFor;
    internal double resumeAt;
    internal int steppedFrame;

    internal void Stop()
    {
        done = true;
        Engine.coroutines.Remove(this);
    }
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
