// A plain stand-in for the Unity engine: the members that src/ calls, and Host, which runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public class CreateAssetMenu : Attribute
{
    public string fileName;
    public string menuName;
}

public class Object
{
    public string name;
    internal bool _destroyed;

    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a._destroyed) && (b is null || b._destroyed);

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original)
    {
        // The copy keeps the original's name, unlike Unity, which appends "(Clone)" to it.
        GameObject copy = (GameObject)original.MemberwiseClone();
        copy._components = new List<Component>();
        foreach (Component component in original._components)
        {
            Component part = (Component)component.MemberwiseClone();
            part.gameObject = copy;
            copy._components.Add(part);
        }
        Host.Objects.Add(copy);
        copy.Send("Awake");
        copy.Send("OnEnable");
        return copy;
    }

    public static void Destroy(Object obj) => Host._dead.Add(obj);

    internal static void Kill(Object obj)
    {
        GameObject gameObject = obj as GameObject;
        foreach (Component part in gameObject == null ? new[] { (Component)obj } : gameObject._components.ToArray())
        {
            part.Send("OnDisable");
            part.Send("OnDestroy");
            part._destroyed = true;
            part.gameObject._components.Remove(part);
        }
        obj._destroyed = true;
        Host.Objects.Remove(gameObject);
    }
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf = true;
    internal List<Component> _components = new List<Component>();
    internal bool _started;

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Host.Objects.Add(this);
    }

    public Transform transform => GetComponent<Transform>();

    public T AddComponent<T>() where T : Component, new()
    {
        // Unlike Unity, which calls Awake and OnEnable on an active object at once, no message is
        // sent here; a scene load sends them later.
        T component = new T { gameObject = this };
        _components.Add(component);
        return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Only the flag changes here: no OnEnable or OnDisable is sent and the object is still
    /// stepped, unlike Unity, which stops an inactive object's components and physics.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    internal void Send(string message, object argument = null)
    {
        foreach (Component component in _components.ToArray())
        {
            component.Send(message, argument);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal void Send(string message, object argument = null)
    {
        MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, argument == null ? null : new[] { argument });
    }
}

public class Behaviour : Component
{
    public bool enabled
    {
        // Sets send OnEnable or OnDisable even without a change, and nothing can read the value,
        // unlike Unity, where enabled is readable and a repeat set sends nothing.
        set { Send(value ? "OnEnable" : "OnDisable"); }
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { _routine = routine, _owner = this };
        if (routine.MoveNext())
        {
            Host._coroutines.Add(coroutine);
        }
        return coroutine;
    }

    public void StopCoroutine(Coroutine coroutine) => Host._coroutines.Remove(coroutine);
}

public class Coroutine
{
    internal IEnumerator _routine;
    internal MonoBehaviour _owner;
}

public class WaitForSeconds
{
    private bool _real;
    private float _end;

    public WaitForSeconds(float seconds, bool real = false)
    {
        _real = real;
        _end = (real ? Time._real : Time._time) + seconds;
    }

    internal bool Done => (_real ? Time._real : Time._time) >= _end;
}

public class WaitForSecondsRealtime : WaitForSeconds
{
    public WaitForSecondsRealtime(float seconds) : base(seconds, true)
    {
    }
}

public static class Time
{
    public static float timeScale = 1;
    internal static float _time;
    internal static float _real;
}

public static class Screen
{
    /// <summary>
    /// A fixed width, unlike Unity, where this is the current screen's width in pixels.
    /// </summary>
    public static int width = 1080;
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Random
{
    private static System.Random _random = new System.Random();

    public static int Range(int min, int max) => _random.Next(min, max);

    public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
}

public struct Vector3
{
    public float x;
    public float y;

    public Vector3(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector3 right => new Vector3(1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d);

    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
}

public class Transform : Component
{
    private Vector3 _local;
    private Transform _parent;

    public Vector3 position
    {
        get { return _parent == null ? _local : _parent.position + _local; }
        set { _local = _parent == null ? value : value + _parent.position * -1; }
    }

    public Transform parent
    {
        set
        {
            Vector3 world = position;
            _parent = value;
            position = world;
        }
    }

    public void SetParent(Transform parent) => this.parent = parent;
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class Rigidbody2D : Component
{
    public bool simulated = true;
}

// A circle of the radius, else a box of the size, centred on its object.
public class Collider2D : Component
{
    public float radius;
    public Vector3 size;
    public bool isTrigger;
}

public class Collision2D
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;
}

public static class Host
{
    public static List<GameObject> Objects = new List<GameObject>();
    internal static List<Coroutine> _coroutines = new List<Coroutine>();
    internal static List<Object> _dead = new List<Object>();
    private const float Fall = 0.1f;

    // One frame of 0.02 seconds.
    public static void Frame()
    {
        if (Time.timeScale > 0)
        {
            Step();
        }
        foreach (Coroutine coroutine in _coroutines.ToArray())
        {
            // Each yield must be a WaitForSeconds, else this throws; Unity also accepts null and
            // other yields.
            if (coroutine._owner._destroyed || ((WaitForSeconds)coroutine._routine.Current).Done && !coroutine._routine.MoveNext())
            {
                _coroutines.Remove(coroutine);
            }
        }
        Time._time += 0.02f * Time.timeScale;
        Time._real += 0.02f;
        _dead.ForEach(Object.Kill);
        _dead.Clear();
        if (SceneManager._load)
        {
            SceneManager._load = false;
            Objects.ToList().ForEach(Object.Kill);
            SceneManager.Builder();
            Objects.ToList().ForEach(o => o.Send("Awake"));
            Objects.ToList().ForEach(o => o.Send("OnEnable"));
        }
        foreach (GameObject obj in Objects.Where(o => !o._started).ToList())
        {
            obj._started = true;
            obj.Send("Start");
        }
    }

    // Simulated circles fall a step until they would overlap a solid collider; a gap under a step is a contact.
    private static void Step()
    {
        List<Collider2D> colliders = Objects.Select(o => o.GetComponent<Collider2D>())
            .Where(c => c != null && c.GetComponent<Rigidbody2D>()?.simulated != false).ToList();
        foreach (Collider2D body in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
        {
            Vector3 position = body.transform.position;
            Vector3 below = position + new Vector3(0, -Fall);
            bool blocked = false;
            foreach (Collider2D other in colliders.Where(c => c != body))
            {
                float gap = Gap(position, body, other);
                if (other.isTrigger && gap < 0)
                {
                    body.gameObject.Send("OnTriggerStay2D", other);
                }
                if (!other.isTrigger && gap < Fall)
                {
                    // Sent each frame while the gap stays under a step, unlike Unity, which sends
                    // OnCollisionEnter2D once when contact begins.
                    body.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                }
                blocked |= !other.isTrigger && Gap(below, body, other) < 0;
            }
            if (!blocked)
            {
                body.transform.position = below;
            }
        }
    }

    private static float Gap(Vector3 position, Collider2D body, Collider2D other)
    {
        Vector3 centre = other.transform.position;
        float x = Mathf.Clamp(position.x, centre.x - other.size.x / 2, centre.x + other.size.x / 2) - position.x;
        float y = Mathf.Clamp(position.y, centre.y - other.size.y / 2, centre.y + other.size.y / 2) - position.y;
        return (float)Math.Sqrt(x * x + y * y) - body.radius - other.radius;
    }
}
