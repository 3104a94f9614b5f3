// Stand-in for the Unity engine: the host's frame loop, coroutines, 2D triggers and scene loads, and the
// scene objects the scripts use. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>The host's part: the player names its scene builder and calls Load, Click and Step.</summary>
public static class Engine
{
    internal const BindingFlags Messages = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static decimal now;
    internal static bool clicked;
    internal static Vector3 clickPoint;
    internal static string pending;
    static int frame;
    static List<(IEnumerator routine, decimal? due, int frame)> routines = new List<(IEnumerator, decimal?, int)>();
    static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

    /// <summary>Builds the named scene; a name it does not build leaves the scene empty.</summary>
    public static Action<string> BuildScene;
    public static string Scene { get; private set; }

    public static void Click(float x, float y)
    {
        clicked = true;
        clickPoint = new Vector3(x, y, 0);
    }

    public static void Load(string scene)
    {
        objects.ForEach(o => o.destroyed = true);
        objects.Clear();
        routines.Clear();
        contacts.Clear();
        pending = null;
        Scene = scene;
        BuildScene?.Invoke(scene);
    }

    /// <summary>One frame: Start, 2D triggers, Update, due coroutines, then a pending scene load.</summary>
    public static void Step(float seconds)
    {
        now += (decimal)seconds;
        frame++;
        foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => !b.started).ToList())
        {
            b.started = true;
            Send(b, "Start");
        }
        Triggers();
        foreach (MonoBehaviour b in Components<MonoBehaviour>().ToList()) Send(b, "Update");
        foreach (var r in routines.Where(r => r.due.HasValue ? now >= r.due : frame > r.frame).ToList())
        {
            routines.Remove(r);
            Log(() => Run(r.routine));
        }
        clicked = false;
        if (pending != null) Load(pending);
    }

    internal static IEnumerable<T> Components<T>() => objects.SelectMany(o => o.components).OfType<T>();

    /// <summary>Runs a routine up to its next yield and schedules the rest.</summary>
    internal static void Run(IEnumerator routine)
    {
        if (!routine.MoveNext()) return;
        WaitForSeconds wait = routine.Current as WaitForSeconds;
        routines.Add((routine, wait == null ? null : now + (decimal)wait.seconds, frame));
    }

    static void Triggers()
    {
        List<Collider2D> boxes = Components<Collider2D>().ToList();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
                if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].IsTouching(boxes[j])) touching.Add((boxes[i], boxes[j]));
        // Unity sends trigger messages only when one of the pair has a Rigidbody2D and is a
        // trigger. This stub sends them for every overlapping pair of boxes on different objects.
        foreach (var p in touching.Except(contacts)) Tell(p, "OnTriggerEnter2D");
        foreach (var p in contacts.Except(touching)) Tell(p, "OnTriggerExit2D");
        contacts = touching;
    }

    static void Tell((Collider2D a, Collider2D b) pair, string message)
    {
        foreach (MonoBehaviour m in pair.a.gameObject.components.OfType<MonoBehaviour>()) Send(m, message, pair.b);
        foreach (MonoBehaviour m in pair.b.gameObject.components.OfType<MonoBehaviour>()) Send(m, message, pair.a);
    }

    static void Send(MonoBehaviour b, string message, params object[] args)
    {
        MethodInfo method = b.GetType().GetMethod(message, Messages);
        if (method != null) Log(() => method.Invoke(b, args));
    }

    /// <summary>A script's exception goes to the log and the frame goes on.</summary>
    static void Log(Action action)
    {
        try { action(); }
        catch (Exception e) { Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
    }
}

public class Object
{
    string objectName;
    internal bool destroyed;
    public virtual string name { get => objectName; set => objectName = value; }
    internal virtual bool Dropped => destroyed;

    /// <summary>False for null and for objects dropped by a scene load.</summary>
    public static implicit operator bool(Object o) => o != null && !o.Dropped;
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public string tag { get; set; } = "Untagged";
    public Transform transform { get; }
    public GameObject gameObject => this;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T GetComponentInParent<T>() where T : Component
    {
        for (Transform t = transform; t != null; t = t.parent)
            if (t.GetComponent<T>() is T found) return found;
        return null;
    }

    public bool CompareTag(string tag) => this.tag == tag;
    /// <summary>
    /// An unused tag gives an empty array here. Unity throws for a tag that is not defined in its
    /// tag list, and it also skips inactive objects.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    internal override bool Dropped => gameObject.destroyed;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();
}

/// <summary>Has no rotation: the world position is the parent's plus the local one.</summary>
public class Transform : Component
{
    readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;
    Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Vector3 position
    {
        // Here the parent's localScale does not scale the child's offset. In Unity, a child's
        // world position is also moved by its parents' scale and rotation.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform GetChild(int index) => children[index];
    public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
}

public class MonoBehaviour : Component
{
    internal bool started;

    /// <summary>Writes to the engine's log, standard error.</summary>
    public static void print(object message) => Console.Error.WriteLine(message);

    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

    public void StartCoroutine(string methodName) =>
        StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Messages).Invoke(this, null));
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
