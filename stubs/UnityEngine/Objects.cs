// Stand-in for the Unity engine's scene objects: a hierarchy of game objects and their components,
// and the renderer's part: a line for each object shown or hidden.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name { get; set; }

    /// <summary>
    /// Only a game object is affected here, and at once; Unity also destroys components and does it
    /// after the current frame's update.
    /// </summary>
    public static void Destroy(Object obj)
    {
        GameObject gameObject = obj as GameObject;
        if (gameObject != null)
        {
            gameObject.active = false;
            gameObject.transform.parent = null;
            Transform.Roots.Remove(gameObject.transform);
        }
    }
}

public class GameObject : Object
{
    internal readonly List<Component> Components = new List<Component>();
    private bool _active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Transform.Roots.Add(transform);
    }

    public Transform transform { get; }

    public bool active
    {
        get { return _active; }
        set
        {
            if (value != _active)
            {
                _active = value;
                Console.WriteLine(transform.Path + (value ? " shown" : " hidden"));
            }
        }
    }

    internal bool activeInHierarchy
    {
        get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public static GameObject Find(string name)
    {
        // Only root objects are searched, and only with a leading slash: Find("Game") gives null
        // here, while Unity also finds a plain name anywhere in the hierarchy and skips inactive
        // objects.
        Transform root = Transform.Roots.Find(t => "/" + t.gameObject.name == name);
        return root == null ? null : root.gameObject;
    }

    public void SetActiveRecursively(bool state)
    {
        active = state;
        foreach (Transform child in transform.Children)
        {
            child.gameObject.SetActiveRecursively(state);
        }
    }

    // As the engine's serializer leaves them: public arrays empty, GUI styles new.
    public T AddComponent<T>() where T : Component, new()
    {
        // Awake waits for Engine.Load here; Unity calls it at once when the component is added to
        // an active object.
        T component = new T();
        component.gameObject = this;
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType.IsArray)
                field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            else if (field.FieldType == typeof(GUIStyle))
                field.SetValue(component, new GUIStyle());
        }
        Components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component
    {
        return (T)Components.Find(c => c is T);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
    {
        List<T> found = new List<T>();
        foreach (Component component in transform.Hierarchy())
        {
            if (component is T && (includeInactive || component.gameObject.activeInHierarchy))
                found.Add((T)component);
        }
        return found.ToArray();
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform { get { return gameObject.transform; } }

    public AudioSource audio { get { return GetComponent<AudioSource>(); } }

    public T GetComponent<T>() where T : Component
    {
        return gameObject.GetComponent<T>();
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
    {
        return gameObject.GetComponentsInChildren<T>(includeInactive);
    }
}

public class Transform : Component
{
    internal static readonly List<Transform> Roots = new List<Transform>();
    internal readonly List<Transform> Children = new List<Transform>();
    private Transform _parent;

    /// <summary>
    /// Each transform keeps its own position only; in Unity a child's position follows its
    /// parent's.
    /// </summary>
    public Vector3 position { get; set; }

    public Transform parent
    {
        get { return _parent; }
        set
        {
            (_parent == null ? Roots : _parent.Children).Remove(this);
            _parent = value;
            (_parent == null ? Roots : _parent.Children).Add(this);
        }
    }

    internal string Path
    {
        get { return (_parent == null ? "" : _parent.Path) + "/" + gameObject.name; }
    }

    public bool IsChildOf(Transform parent)
    {
        for (Transform t = this; t != null; t = t._parent)
        {
            if (t == parent)
                return true;
        }
        return false;
    }

    // The components of this object and of all below it, in hierarchy order.
    internal IEnumerable<Component> Hierarchy()
    {
        foreach (Component component in gameObject.Components.ToArray())
        {
            yield return component;
        }
        foreach (Transform child in Children.ToArray())
        {
            foreach (Component component in child.Hierarchy())
            {
                yield return component;
            }
        }
    }
}

public class MonoBehaviour : Component
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        return Coroutine.Start(this, routine, null);
    }

    public Coroutine StartCoroutine(string methodName)
    {
        return Coroutine.Start(this, (IEnumerator)Method(methodName).Invoke(this, null), methodName);
    }

    public void StopCoroutine(string methodName)
    {
        Coroutine.Stop(this, methodName);
    }

    public void StopAllCoroutines()
    {
        Coroutine.Stop(this, null);
    }

    // Calls a message such as Awake or Update by name, private or not, as the engine does.
    internal void SendMessage(string methodName)
    {
        MethodInfo method = Method(methodName);
        if (method != null)
            method.Invoke(this, null);
    }

    private MethodInfo Method(string methodName)
    {
        for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (method != null)
                return method;
        }
        return null;
    }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class RequireComponent : Attribute
{
    /// <summary>
    /// The argument is ignored; Unity adds the required component when this component is added.
    /// </summary>
    public RequireComponent(Type requiredComponent)
    {
    }
}

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

// The renderer stand-in lays nothing out, so a rect keeps no values.
public struct Rect
{
    public Rect(float x, float y, float width, float height)
    {
    }
}
