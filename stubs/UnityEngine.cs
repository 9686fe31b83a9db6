// Stand-in for the Unity engine, which can't be had here: the members that the game's scripts
// call, with a scene of GameObjects, the Awake lifecycle, SendMessage, parented positions and
// coroutines. There is no physics, rendering or sound device; Engine.Frame is the engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Stand-in only: the scene and the loop that Unity runs. NewScene destroys every object;
/// Frame advances the time and resumes the coroutines that are due.
/// </summary>
public static class Engine
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

    public static void NewScene()
    {
        foreach (GameObject gameObject in scene.ToArray())
        {
            Object.Destroy(gameObject);
        }
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        foreach (Coroutine coroutine in coroutines.ToArray())
        {
            if (coroutines.Contains(coroutine) && coroutine.resumeAt <= Time.time + 1e-4f)
            {
                coroutine.Step();
            }
        }
    }
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
}

public class Object
{
    public string name;
    bool destroyed;

    /// <summary>
    /// A destroyed object leaves the scene with its children and coroutines, and equals null.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject gameObject && !gameObject.destroyed)
        {
            foreach (GameObject child in Engine.scene.Where(g => g.transform.parent == gameObject.transform).ToArray())
            {
                Destroy(child);
            }
            Engine.scene.Remove(gameObject);
            Engine.coroutines.RemoveAll(c => c.owner.gameObject == gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
        }
        obj.destroyed = true;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        return Engine.scene.Where(g => g.active).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public static bool operator ==(Object a, Object b)
    {
        bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
        return aGone || bGone ? aGone == bGone : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    readonly List<Component> asleep = new List<Component>();
    internal bool active = true;
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        Engine.scene.Add(this);
        transform = AddComponent<Transform>();
    }

    /// <summary>
    /// Awake runs at once on an active object, else when it is activated.
    /// </summary>
    public T AddComponent<T>() where T : Component
    {
        T component = (T)Activator.CreateInstance(typeof(T), true);
        component.gameObject = this;
        components.Add(component);
        asleep.Add(component);
        SetActive(active);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        active = value;
        while (active && asleep.Count > 0)
        {
            Component component = asleep[0];
            asleep.RemoveAt(0);
            Call(component, "Awake", null);
        }
    }

    public void SendMessage(string methodName, object value)
    {
        foreach (Component component in components.ToArray())
        {
            Call(component, methodName, value);
        }
    }

    static void Call(Component component, string methodName, object value)
    {
        MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    /// <summary>
    /// Runs to the first yield at once; Engine.Frame resumes it.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine(this, routine);
        Engine.coroutines.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);
}

public sealed class Coroutine(MonoBehaviour owner, IEnumerator routine)
{
    internal readonly MonoBehaviour owner = owner;
    internal float resumeAt;

    /// <summary>
    /// A null yield resumes on the next frame, a WaitForSeconds once its seconds have passed.
    /// </summary>
    internal void Step()
    {
        if (routine.MoveNext())
        {
            resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }
        else
        {
            Engine.coroutines.Remove(this);
        }
    }
}

public sealed class WaitForSeconds(float seconds)
{
    internal readonly float seconds = seconds;
}

/// <summary>
/// A child's world position follows its parent; SetParent keeps the world position.
/// </summary>
public class Transform : Component
{
    Vector3 localPosition;
    public Transform parent { get; private set; }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        parent = newParent;
        position = world;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public record struct Vector2(float x, float y);

public record struct Color(float r, float g, float b, float a = 1f);

public enum RigidbodyType2D { Dynamic, Kinematic, Static }

// The physics and rendering components only hold their settings.
public class Rigidbody2D : Component
{
    public bool freezeRotation, isKinematic, useFullKinematicContacts;
    public RigidbodyType2D bodyType;
}

public class HingeJoint2D : Behaviour { }

public class Collider2D : Behaviour
{
    public PhysicsMaterial2D sharedMaterial;
}

public class PhysicsMaterial2D : Object { }

public class Collision2D
{
    public Collider2D collider;
}

public class SpriteRenderer : Component
{
    public Color color;
}

// A clip is a named placeholder with no samples; there is no sound device, so a played clip writes its name.
public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public class HeaderAttribute(string header) : Attribute
{
    public readonly string header = header;
}
