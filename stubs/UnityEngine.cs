// A plain stand-in of the Unity engine, not Unity: only the members that the scripts and the example call,
// doing the engine's work plainly. Engine is the stand-in's own: the host runs the frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public static class Engine
{
    internal static List<Component> live = new List<Component>();

    // Forgets every object, as a new scene does.
    public static void Clear() => live.Clear();

    /// <summary>
    /// One frame: Start once for each new component, Update, one step of each running coroutine,
    /// then each Rigidbody2D moves its transform by velocity times Time.deltaTime.
    /// </summary>
    public static void Frame()
    {
        foreach (var b in Running().Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        foreach (var b in Running()) b.Send("Update");
        foreach (var m in Running().OfType<MonoBehaviour>())
        {
            // Every yielded value is ignored, so each yield waits exactly one frame. In Unity, a
            // yielded WaitForSeconds waits that time.
            foreach (var run in m.coroutines.ToArray())
            {
                if (!run.steps.MoveNext()) m.coroutines.Remove(run);
            }
        }
        foreach (var body in live.OfType<Rigidbody2D>().ToArray())
        {
            body.transform.position = (Vector2)body.transform.position + body.velocity * Time.deltaTime;
        }
        Input.previous = new HashSet<KeyCode>(Input.held);
    }

    static List<Behaviour> Running() =>
        live.OfType<Behaviour>().Where(b => b.enabled && b.gameObject.activeSelf).ToList();
}

public class Object
{
    public string name;
    internal bool destroyed;

    /// <summary>
    /// Destroys at once and drops the components from the frame list. Unity delays destruction
    /// until after the current Update loop.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
        if (obj is GameObject go)
        {
            foreach (var c in go.components) c.destroyed = true;
        }
        Engine.live.RemoveAll(c => c.destroyed);
    }

    // A destroyed object counts as false, as in Unity.
    public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

    public override string ToString() => name;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { name = name, gameObject = this };
        components.Add(component);
        Engine.live.Add(component);
        component.Send("Awake");
        if (activeSelf) component.Send("OnEnable");
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Deactivating sends nothing here, while Unity sends OnDisable.
    /// </summary>
    public void SetActive(bool value)
    {
        bool enabling = value && !activeSelf;
        activeSelf = value;
        if (enabling) SendMessage("OnEnable");
    }

    public void SendMessage(string methodName, object value = null)
    {
        foreach (var c in components.ToArray()) c.Send(methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // Calls a method of this name, private ones too, as the engine's messages do.
    internal object Send(string methodName, object value = null)
    {
        var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        var arguments = method?.GetParameters().Length == 1 ? new[] { value } : null;
        return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour
{
    internal List<(string name, IEnumerator steps)> coroutines = new List<(string, IEnumerator)>();

    // Runs to the first yield at once; Engine.Frame steps it after that.
    public void StartCoroutine(string methodName, object value)
    {
        var steps = (IEnumerator)Send(methodName, value);
        if (steps.MoveNext()) coroutines.Add((methodName, steps));
    }

    public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.name == methodName);
}

public class Transform : Component
{
    public Vector3 position;

    public void Translate(float x, float y, float z) =>
        position = new Vector3(position.x + x, position.y + y, position.z + z);
}

public enum ForceMode2D { Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    // Mass is 1: an impulse, the only mode the scripts use, adds to the velocity at once.
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
}

public class Sprite : Object
{
    public Vector2 size = new Vector2(1, 1);
}

public struct Bounds
{
    public Vector3 size;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Bounds bounds => new Bounds { size = sprite.size };
}

public class Camera : Behaviour
{
    public float orthographicSize;
    /// <summary>
    /// The enabled flag is not checked, unlike Unity, which returns the first enabled camera tagged
    /// MainCamera.
    /// </summary>
    public static Camera main => Engine.live.OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
}

public class Animator : Behaviour
{
    readonly Dictionary<string, int> integers = new Dictionary<string, int>();

    public void SetInteger(string name, int value) => integers[name] = value;
    public int GetInteger(string name) => integers.GetValueOrDefault(name);
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}

public class Collider2D : Behaviour { }

public class Collision2D
{
    public GameObject gameObject;
}

public class ScriptableObject : Object { }

public class CreateAssetMenuAttribute : Attribute
{
    public string menuName;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 left => new Vector2(-1, 0);
    public static Vector2 right => new Vector2(1, 0);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
    {
        t = Math.Clamp(t, 0f, 1f);
        return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public enum KeyCode { A, D }

public static class Input
{
    // Set by the host: the keys held this frame and the device's tilt.
    public static HashSet<KeyCode> held = new HashSet<KeyCode>();
    public static Vector3 acceleration;
    internal static HashSet<KeyCode> previous = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

public static class Application
{
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    public static string persistentDataPath = ".";
}

public static class Screen
{
    public static int width = 1080;
    public static int height = 1920;
}

public static class Time
{
    /// <summary>
    /// Fixed here, so each frame is 0.02 seconds. Unity measures it per frame.
    /// </summary>
    public static float deltaTime = 0.02f;
}

public static class Random
{
    static System.Random generator = new System.Random();

    public static void InitState(int seed) => generator = new System.Random(seed);
    public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    /// <summary>
    /// NextDouble is below 1, so the maximum is never returned. Unity's float Range includes it.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) =>
        minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
}

public static class Debug
{
    // The player's log: standard error, apart from what the host prints.
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class JsonUtility
{
    /// <summary>
    /// Also writes public properties, which Unity's JsonUtility skips.
    /// </summary>
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
}
