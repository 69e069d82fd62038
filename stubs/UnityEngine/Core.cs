// A plain stand-in for the Unity engine, not Unity itself: objects, components, scripts and coroutines,
// only as far as the game's scripts and the host use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static readonly List<Object> doomed = new List<Object>();
    internal bool destroyed;
    public string name { get; set; }

    static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
    // As in Unity, a destroyed object compares equal to null.
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object other && this == other;
    public override int GetHashCode() => base.GetHashCode();

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) { if (Alive(obj)) doomed.Add(obj); }

    /// <summary>
    /// A component given here throws on the cast, unlike Unity, which keeps the component's
    /// GameObject.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    // A prefab from Resources.Load is built afresh by the builder the host registered for it.
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        // The rotation argument is ignored here, while Unity applies it.
        GameObject copy = ((GameObject)original).build();
        copy.name = original.name + "(Clone)";
        copy.transform.position = position;
        return copy;
    }

    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

    internal static void DestroyPending()
    {
        while (doomed.Count > 0) {
            Object o = doomed[0];
            doomed.RemoveAt(0);
            if (o is GameObject g) g.Kill();
            else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }
    }
}

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    internal Func<GameObject> build;
    internal bool kept;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    // A prefab: kept out of the scene, and built anew by Instantiate.
    internal GameObject(string name, Func<GameObject> build) : this(name)
    {
        this.build = build;
        all.Remove(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// This only sets the flag: no OnEnable or OnDisable runs, and scripts added while inactive get
    /// Awake at the next frame's Begin, while Unity wakes them during SetActive(true).
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        if (c is MonoBehaviour m && activeInHierarchy) m.Wake();
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components) if (c is T found) return found;
        return default;
    }

    public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

    // A name with '/' in it is a path, as in Unity: "CrossThumb2/Download".
    public static GameObject Find(string name) => all.Find(g => g.activeInHierarchy && ("/" + g.Path()).EndsWith("/" + name));

    public static GameObject FindWithTag(string tag) => all.Find(g => g.activeInHierarchy && g.tag == tag);

    public void SendMessage(string methodName)
    {
        // A method that no script has is skipped silently, while Unity's SendMessage logs an error
        // by default.
        foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) m.Call(methodName);
    }

    string Path() => transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;

    internal void Kill()
    {
        destroyed = true;
        all.Remove(this);
        foreach (Component c in components) c.destroyed = true;
        foreach (Transform child in transform) child.gameObject.Kill();
        transform.SetParent(null, true);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal virtual void Tick() { }
}

public class Transform : Component, IEnumerable
{
    readonly List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }
    public Vector3 localPosition;
    public Vector3 eulerAngles;

    public Vector3 position {
        // Only the parent's position is added; Unity also applies the parents' rotation and scale.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;

    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        Vector3 world = position;
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        if (worldPositionStays) position = world;
    }

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

// Awake, Start and Update are the scripts' own private methods, called by name as Unity does.
public class MonoBehaviour : Component
{
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
    bool awake, started;

    internal void Call(string method)
    {
        if (!methods.TryGetValue((GetType(), method), out MethodInfo m))
            methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        try { m?.Invoke(this, null); }
        catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException); }
    }

    internal void Wake()
    {
        if (!awake) { awake = true; Call("Awake"); }
    }

    internal void Begin()
    {
        Wake();
        if (!started) { started = true; Call("Start"); }
    }

    internal override void Tick() => Call("Update");

    // Runs to the first yield now; each yield (null, or a WWW that is already done) resumes next frame.
    public void StartCoroutine(IEnumerator routine)
    {
        if (Step(routine)) routines.Add((this, routine));
    }

    static bool Step(IEnumerator routine)
    {
        try { return routine.MoveNext(); }
        catch (Exception e) { Console.WriteLine("error: " + e); return false; }
    }

    internal static void RunCoroutines()
    {
        // Routines here stop only when their owner is destroyed; Unity also stops them when its
        // object is deactivated.
        foreach (var r in routines.ToArray())
            if (!r.owner || !Step(r.routine)) routines.Remove(r);
    }
}
