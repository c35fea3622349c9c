// A stand-in for the Unity engine, not Unity: only the members that the game's scripts call,
// doing their work for real, and the host's side (Engine and the members marked "host"),
// which example/ and the tests use in place of Unity's editor and player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var clone = Clone((GameObject)original);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    public static T Instantiate<T>(T original) where T : Object => Clone(original as GameObject) as T;

    /// <summary>
    /// Copies only the object's own components and not its children, unlike Unity, which clones the
    /// whole hierarchy.
    /// </summary>
    static GameObject Clone(GameObject original)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
        clone.components = original.components.Select(c => c.Copy(clone)).ToList();
        foreach (var c in clone.components)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.GetValue(c) is Component r && r.gameObject == original)
                {
                    f.SetValue(c, clone.components[original.components.IndexOf(r)]);
                }
            }
        }
        foreach (var b in clone.components.OfType<Behaviour>().Where(b => b.enabled && clone.active))
        {
            b.Send("OnEnable");
        }
        return clone;
    }

    /// <summary>
    /// The cast means that destroying a component throws here, whereas Unity removes just that
    /// component.
    /// </summary>
    public static void Destroy(Object obj, float t) => Engine.dying.TryAdd((GameObject)obj, Engine.time + t);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal bool active = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public GameObject gameObject => this;
    public Transform transform => (Transform)components[0];
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); // host
    internal bool alive => activeInHierarchy && Engine.scene.Contains(this);
    /// <summary>
    /// Sends no OnEnable or OnDisable, and switching enabled off sends no OnDisable either, unlike
    /// Unity, which calls them on each such change.
    /// </summary>
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    public static GameObject FindWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy(GameObject owner)
    {
        var c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }
}

public class Behaviour : Component
{
    bool on = true;
    internal bool started;
    internal bool live => on && gameObject.alive;

    public bool enabled
    {
        get => on;
        set
        {
            if (value && !on && gameObject.activeInHierarchy)
            {
                on = true;
                Send("OnEnable");
            }
            on = value;
        }
    }

    internal void Send(string message, params object[] args) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.waiting.Add((this, routine, Engine.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    internal Transform parent;
    internal List<Transform> children = new();
    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Positions stay in world space, so moving a parent does not move its children here, unlike
    /// Unity.
    /// </summary>
    public void SetParent(Transform p) // host
    {
        parent = p;
        p.children.Add(this);
    }

    public void Translate(Vector3 v)
    {
        double a = rotation.angle * Math.PI / 180;
        position = new Vector3(position.x + (float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), position.y + (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), position.z + v.z);
    }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

public struct Quaternion
{
    internal float angle; // about z, in degrees: the only turn that a 2D game makes
    public static Quaternion identity => new Quaternion();
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static Color black => new Color(0, 0, 0, 1);
    public static Color red => new Color(1, 0, 0, 1);
}

public struct Color32
{
    Color color;
    public Color32(byte r, byte g, byte b, byte a) => color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    public static implicit operator Color(Color32 c) => c.color;
}

public class SpriteRenderer : Component
{
    public Color color = new Color(1, 1, 1, 1);
}

public class Collider2D : Behaviour { }
public class BoxCollider2D : Collider2D { }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class AudioClip : Object
{
    public float length;
}

// A device: nothing is heard, Play only marks the source as playing.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 s, where Unity's varies from frame to frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Input
{
    public static bool GetKey(string name) => Engine.keys.Contains(name);
    public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Held("d") - Held("a") : Held("w") - Held("s");
    static int Held(string name) => GetKey(name) ? 1 : 0;
}

public static class Random
{
    static System.Random random = new System.Random();
    public static void InitState(int seed) => random = new System.Random(seed);
    public static int Range(int min, int max) => min + (int)(random.NextDouble() * (max - min));
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

public static class Resources
{
    /// <summary>
    /// Ignores the type and throws KeyNotFoundException for an unknown path, unlike Unity, which
    /// returns null.
    /// </summary>
    public static Object Load(string path, Type type) => Engine.resources[path];
}

// The host's side: what Unity's player does with the scenes and prefabs that its editor holds.
public static class Engine
{
    public static List<GameObject> scene = new();
    public static Dictionary<string, Object> resources = new();
    public static Dictionary<string, Action> scenes = new();
    public static string keys = "";
    public static bool quit;
    internal static float time;
    internal static string loading;
    internal static List<(MonoBehaviour owner, IEnumerator routine, float until)> waiting = new();
    internal static Dictionary<GameObject, float> dying = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Load(string name)
    {
        scene.Clear();
        loading = null;
        quit = false;
        scenes[name]();
    }

    public static void Step()
    {
        // Sends no Awake and runs FixedUpdate after Update each step, unlike Unity, which calls
        // Awake first and runs FixedUpdate before Update.
        var behaviours = scene.SelectMany(g => g.components).OfType<Behaviour>().ToList();
        foreach (var b in behaviours.Where(b => !b.started && b.live))
        {
            b.started = true;
            b.Send("Start");
        }
        foreach (var message in new[] { "Update", "FixedUpdate" })
        {
            foreach (var b in behaviours.Where(b => b.live))
            {
                b.Send(message);
            }
        }
        var active = scene.Where(g => g.activeInHierarchy).ToList();
        foreach (var body in active.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null))
        {
            var p = body.transform.position;
            body.transform.position = new Vector3(p.x + body.velocity.x * Time.deltaTime, p.y + body.velocity.y * Time.deltaTime, p.z);
        }
        var colliders = active.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        // Any two enabled colliders less than 1 unit apart on both axes count as touching,
        // whatever their size, trigger flag or rigidbody. Unity instead uses the collider shapes
        // and needs a trigger and a Rigidbody2D.
        var now = colliders.SelectMany(a => colliders.Where(b => a.gameObject != b.gameObject && Math.Abs(a.transform.position.x - b.transform.position.x) < 1 && Math.Abs(a.transform.position.y - b.transform.position.y) < 1).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching))
        {
            foreach (var s in a.gameObject.components.OfType<MonoBehaviour>())
            {
                s.Send("OnTriggerEnter2D", b);
            }
        }
        touching = now;
        time += Time.deltaTime;
        waiting.RemoveAll(w => !w.owner.gameObject.alive);
        foreach (var w in waiting.Where(w => time >= w.until - 0.001f).ToList())
        {
            waiting.Remove(w);
            w.owner.StartCoroutine(w.routine);
        }
        foreach (var d in dying.Where(d => time >= d.Value - 0.001f).ToList())
        {
            scene.Remove(d.Key);
            dying.Remove(d.Key);
        }
        if (loading != null)
        {
            Load(loading);
        }
    }
}
