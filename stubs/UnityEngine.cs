// Stand-in for the Unity engine, which can't be had here: only the members the game, its scene and
// its tests call. Engine plays the host's part: it runs the frames and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    static bool Dead(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = original.Copy(original.name + "(Clone)");
        copy.transform.position = position;
        copy.transform.localRotation = rotation;
        copy.Wake();
        return copy;
    }

    public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
    public static void Destroy(GameObject obj, float t) => Engine.Resume(DestroyLater(obj, t));

    static IEnumerator DestroyLater(GameObject obj, float t)
    {
        yield return new WaitForSeconds(t);
        Destroy(obj);
    }
    /// <summary>
    /// An empty body in this stub, where Unity keeps the target alive across scene loads; here
    /// Engine.Clear removes it like any other object.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }
}

public class GameObject : Object
{
    public string tag;
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    internal bool Active => activeSelf && (transform.parent == null || transform.parent.gameObject.Active);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Wake();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        Wake();
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal void Wake()
    {
        if (!Active) return;
        foreach (var m in components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
        {
            m.awoken = true;
            Engine.Call(m, "Awake");
        }
    }

    internal GameObject Copy(string copyName)
    {
        var copy = new GameObject(copyName) { tag = tag, activeSelf = activeSelf };
        foreach (var c in components) copy.components.Add(c.Clone(copy));
        foreach (Transform child in transform)
        {
            var t = child.gameObject.Copy(child.gameObject.name).transform;
            t.SetParent(copy.transform);
            t.localPosition = child.localPosition;
            t.localRotation = child.localRotation;
        }
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal Component Clone(GameObject owner)
    {
        var c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Engine.Resume(routine);
        return new Coroutine();
    }

    public static void print(object message) => Console.WriteLine(message);
}

public class Transform : Component, IEnumerable
{
    public Vector3 localPosition;
    internal Quaternion localRotation;
    internal List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

    /// <summary>
    /// Unlike Unity's SetParent, this stub neither takes the transform out of a former parent's
    /// children nor accepts null to make it a root.
    /// </summary>
    public void SetParent(Transform p)
    {
        var world = position;
        parent = p;
        p.children.Add(this);
        position = world;
    }

    public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(x, y, z);
    public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y) : this(x, y, 0) { }
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 down => new Vector3(0, -1);
    public static Vector3 left => new Vector3(-1, 0);
    public static Vector3 right => new Vector3(1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

/// <summary>A turn about z alone, in degrees: the game turns nothing about another axis.</summary>
public struct Quaternion
{
    float z;
    public static Quaternion identity => new Quaternion();
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
    public static Quaternion Inverse(Quaternion q) => new Quaternion { z = -q.z };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { z = a.z + b.z };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        // Rounded so that quarter turns stay exact on the grid.
        double r = q.z * Math.PI / 180;
        float c = (float)Math.Round(Math.Cos(r), 6), s = (float)Math.Round(Math.Sin(r), 6);
        return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
    }
}

public struct Color
{
    public float r, g, b;
    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
    public static readonly Color red = new Color(1, 0, 0), green = new Color(0, 1, 0), blue = new Color(0, 0, 1),
        cyan = new Color(0, 1, 1), magenta = new Color(1, 0, 1), yellow = new Color(1, 0.92f, 0.016f),
        white = new Color(1, 1, 1), gray = new Color(0.5f, 0.5f, 0.5f), grey = gray;
}

public static class Mathf
{
    public static float Round(float f) => (float)Math.Round(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Time
{
    public static float time, timeScale = 1;
}

public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow }

public static class Input
{
    internal static KeyCode[] keys = { };
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Coroutine { }

public class HideInInspector : Attribute { }

public class Sprite : Object { }

public class AudioClip : Object { }

public static class AudioSource
{
    // No audio device here: the clip is named on the console.
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound: " + clip.name);
}

public class Camera : Behaviour
{
    public static Camera main;
    /// <summary>
    /// Camera.main is the last Camera built in this stub, whereas Unity returns an enabled camera
    /// tagged MainCamera.
    /// </summary>
    public Camera() => main = this;
}

/// <summary>A unit square at its object's world position.</summary>
public class Collider2D : Behaviour { }

/// <summary>Kept in a small file in the working folder, so values last from one run to the next.</summary>
public static class PlayerPrefs
{
    const string path = "PlayerPrefs.txt";

    static Dictionary<string, int> Load() => File.Exists(path)
        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static bool HasKey(string key) => Load().ContainsKey(key);
    public static int GetInt(string key) => Load().GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        var prefs = Load();
        prefs[key] = value;
        File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static void DeleteAll() => File.Delete(path);
}

/// <summary>The host's loop, which is not Unity API.</summary>
public static class Engine
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<GameObject> doomed = new List<GameObject>();
    static readonly List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    internal static void Call(MonoBehaviour m, string message, params object[] args) =>
        m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, args);

    internal static void Resume(IEnumerator routine)
    {
        // Every yield must be a WaitForSeconds here, unlike Unity, which also takes null to wait
        // one frame; anything else makes the cast throw.
        if (routine.MoveNext()) waiting.Add((routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
    }

    static List<MonoBehaviour> Behaviours() =>
        objects.Where(o => o.Active).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();

    /// <summary>Runs one frame of the given length, with these keys pressed in it.</summary>
    public static void Frame(float seconds, params KeyCode[] keys)
    {
        Time.time += seconds * Time.timeScale;
        Input.keys = keys;
        List<MonoBehaviour> starting;
        while ((starting = Behaviours().Where(m => !m.started).ToList()).Count > 0)
        {
            foreach (var m in starting)
            {
                m.started = true;
                Call(m, "Start");
            }
        }
        foreach (var m in Behaviours())
        {
            if (m.started && m.enabled && m.gameObject.Active) Call(m, "Update");
        }
        foreach (var w in waiting.Where(w => w.at <= Time.time).ToList())
        {
            waiting.Remove(w);
            Resume(w.routine);
        }
        // Triggers are sent after Update and the coroutines, whereas Unity sends them in its
        // physics step before Update. Unity also needs a Rigidbody2D on one of the pair, which
        // this stub does not ask for.
        SendTriggers();
        doomed.ForEach(Kill);
        doomed.Clear();
    }

    static void SendTriggers()
    {
        var colliders = objects.Where(o => o.Active).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
        var at = colliders.Select(c => c.transform.position).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                if (Math.Abs(at[i].x - at[j].x) < 1 && Math.Abs(at[i].y - at[j].y) < 1) now.Add((colliders[i], colliders[j]));
            }
        }
        foreach (var pair in now.Except(touching)) Send(pair, "OnTriggerEnter2D");
        foreach (var pair in touching.Except(now)) Send(pair, "OnTriggerExit2D");
        touching = now;
    }

    static void Send((Collider2D a, Collider2D b) pair, string message)
    {
        foreach (var m in pair.a.gameObject.components.OfType<MonoBehaviour>()) Call(m, message, pair.b);
        foreach (var m in pair.b.gameObject.components.OfType<MonoBehaviour>()) Call(m, message, pair.a);
    }

    /// <summary>
    /// No OnDestroy is sent to the behaviours of a destroyed object here, though Unity calls it on
    /// behaviours that had been active.
    /// </summary>
    static void Kill(GameObject o)
    {
        foreach (Transform child in o.transform.children.ToList()) Kill(child.gameObject);
        o.transform.parent?.children.Remove(o.transform);
        o.destroyed = o.transform.destroyed = true;
        o.components.ForEach(c => c.destroyed = true);
        objects.Remove(o);
    }

    /// <summary>Destroys every object, so a new scene starts afresh.</summary>
    public static void Clear()
    {
        objects.ToList().ForEach(Kill);
        doomed.Clear();
        waiting.Clear();
        touching.Clear();
        Time.time = 0;
        Time.timeScale = 1;
    }
}
