// A plain stand-in for the Unity engine, not Unity: objects, components and the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    // As in Unity, a destroyed object compares equal to null.
    static Object Live(Object o) => o is null || o.destroyed ? null : o;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

    public static T Instantiate<T>(T original) where T : Object => Clone(original, null, Quaternion.identity);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
        Clone(original, position, rotation);

    static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
    {
        var source = original as GameObject ?? ((Component)(Object)original).gameObject;
        var map = new Dictionary<Object, Object>();
        var copy = Copy(source, map);
        foreach (var pair in map)
            if (pair.Key is Component c)
                CopyFields(c, pair.Value, map);
        copy.name = source.name + "(Clone)";
        copy.transform.position = position ?? source.transform.position;
        copy.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
        if (copy.activeSelf)
            PlayerLoop.Wake(copy);
        return (T)map[original];
    }

    static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
        copy.activeSelf = source.activeSelf;
        map[source] = copy;
        map[source.transform] = copy.transform;
        foreach (var c in source.components.Skip(1))
            map[c] = copy.Add(c.GetType());
        foreach (Transform child in source.transform)
            Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
        return copy;
    }

    // The public and [SerializeField] fields, with references into the copied hierarchy pointed at the copies.
    static void CopyFields(Component source, Object copy, Dictionary<Object, Object> map)
    {
        for (var t = source.GetType(); t != typeof(Component); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                {
                    var value = f.GetValue(source);
                    f.SetValue(copy, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                }
    }

    public static void Destroy(Object obj)
    {
        var go = (GameObject)obj;
        go.transform.SetParent(null);
        PlayerLoop.Remove(go);
    }

    public static T[] FindObjectsOfType<T>() where T : Object =>
        PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; internal set; } = true;
    public Transform transform => (Transform)components[0];

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        Add(typeof(Transform));
        PlayerLoop.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        bool wasActive = activeInHierarchy;
        activeSelf = value;
        if (!wasActive && activeInHierarchy)
            PlayerLoop.Wake(this);
    }

    public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    internal Component Add(Type type)
    {
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    // Unity's default: components of the active objects in the hierarchy below, this one included.
    public T[] GetComponentsInChildren<T>() =>
        !activeSelf ? new T[0] : components.OfType<T>()
            .Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    public static void print(object message) => Debug.Log(message);
}

public class Transform : Component, IEnumerable
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    internal List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 localEulerAngles => localRotation.eulerAngles;
    public Transform root => parent == null ? this : parent.root;

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        var (p, r) = (position, rotation);
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        if (worldPositionStays)
            (position, rotation) = (p, r);
    }

    public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
        position += relativeTo == Space.World ? translation : rotation * translation;

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
