// Stand-in for the Unity engine: a scene the host steps frame by frame; no rendering, physics, hierarchy or pitch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum FindObjectsSortMode { None }
public enum KeyCode { Q, E }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class SerializeField : Attribute { }
public struct LayerMask { }
public struct RaycastHit { }

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => this * (1 / magnitude);
    public override string ToString() => $"({x}, {y}, {z})";
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class Time { public static float time, deltaTime; }

public static class Input {
    public static readonly HashSet<KeyCode> held = new();
    public static readonly Dictionary<string, float> axes = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Physics {
    /// <summary>
    /// Always reports no hit, whatever lies on the ray.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, LayerMask layerMask) { hit = default; return false; }
}

public static class Engine {
    public static readonly List<GameObject> scene = new();
    internal static readonly List<Coroutine> running = new();
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Frame(float deltaTime) {
        Time.time += Time.deltaTime = deltaTime;
        foreach (var b in Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).Where(b => b.enabled)) {
            if (!b.started) Call(b, "Start");
            b.started = true;
            Call(b, "Update");
        }
        foreach (var c in running.ToList()) if (c.Ready) c.Resume();
        running.RemoveAll(c => c.done);
    }

    public static void Set(object target, params (string name, object value)[] fields) {
        foreach (var (name, value) in fields)
            (target.GetType().GetField(name, Members) ?? target.GetType().GetField($"<{name}>k__BackingField", Members)).SetValue(target, value);
    }

    internal static void Call(object target, string method) => target.GetType().GetMethod(method, Members)?.Invoke(target, null);
}

public class Object {
    public string name;
    /// <summary>
    /// Only a null check; in Unity a destroyed object also converts to false.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;
    /// <summary>
    /// Removes at once; Unity destroys at the end of the frame.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);
    public static void DontDestroyOnLoad(GameObject target) { }
    public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) => Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

    public static GameObject Instantiate(GameObject original) {
        var copy = new GameObject(original.name);
        copy.components.Clear();
        // Components are shallow copies, so lists and other objects in their fields are shared
        // with the original; Unity copies serialized values.
        copy.components.AddRange(original.components.Select(c => (Component)c.MemberwiseClone()));
        copy.components.ForEach(c => c.gameObject = copy);
        // Fields that point at the original's components point at the copies.
        foreach (var c in copy.components)
            foreach (var f in c.GetType().GetFields(Engine.Members))
                if (f.GetValue(c) is Component r && r.gameObject == original) f.SetValue(c, copy.components[original.components.IndexOf(r)]);
        copy.components.ForEach(c => Engine.Call(c, "Awake"));
        return copy;
    }
}

public class GameObject : Object {
    public readonly List<Component> components = new();
    public bool activeSelf = true;
    public GameObject(string name) { this.name = name; AddComponent<Transform>(); Engine.scene.Add(this); }
    public Transform transform => (Transform)components[0];
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this, name = name };
        components.Add(c);
        // Awake runs even on an inactive object here; Unity waits until it becomes active.
        Engine.Call(c, "Awake");
        return c;
    }
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    /// <summary>
    /// Searches this object only; Unity also searches children.
    /// </summary>
    public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component {
    public Vector3 position, eulerAngles;

    public Vector3 forward {
        get => new(MathF.Sin(eulerAngles.y * MathF.PI / 180), 0, MathF.Cos(eulerAngles.y * MathF.PI / 180));
        set => eulerAngles.y = MathF.Atan2(value.x, value.z) * 180 / MathF.PI;
    }

    /// <summary>
    /// Only the y angle turns; Unity's Rotate applies all three.
    /// </summary>
    public void Rotate(Vector3 eulers) => eulerAngles.y += eulers.y;
}

public class Behaviour : Component { public bool enabled = true; }
/// <summary>
/// Takes the first camera on an active object whatever its tag or enabled state; Unity takes an
/// enabled camera tagged MainCamera.
/// </summary>
public class Camera : Behaviour { public static Camera main => FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault(); }

public class MonoBehaviour : Behaviour {
    internal bool started;
    public Coroutine StartCoroutine(IEnumerator routine) => new(routine);
}

public class WaitForSeconds {
    internal readonly float until;
    public WaitForSeconds(float seconds) => until = Time.time + seconds;
}

// Runs to its first yield; the frame step resumes it when what it yielded is over.
public class Coroutine {
    readonly IEnumerator routine;
    internal bool done;
    internal Coroutine(IEnumerator routine) { this.routine = routine; Resume(); Engine.running.Add(this); }
    internal bool Ready => routine.Current is WaitForSeconds w ? Time.time >= w.until : !(routine.Current is Coroutine c) || c.done;
    internal void Resume() => done = !routine.MoveNext();
}
