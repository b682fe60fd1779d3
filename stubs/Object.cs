// Stand-in for Unity's core objects (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and the script attributes): only the members the game's scripts and the example use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public string name { get; set; }

    // A destroyed object counts as null, as in Unity.
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a ? (bool)b && ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Copies the object with its children and components; references to parts of the original
    /// point at the copy's own parts.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<Object, Object>();
        GameObject copy = original.Copy(null, map);
        copy.name += "(Clone)";
        foreach (Component part in map.Values.OfType<Component>())
        {
            part.Remap(map);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    /// <summary>
    /// Passing a component here throws an invalid cast, whereas Unity's DontDestroyOnLoad also
    /// accepts a component and keeps its GameObject; this stub also makes no check that the object
    /// is a root.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.ActiveObjects.SelectMany(g => g.GetComponents<T>()).ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool kept;

    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string value) => tag == value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>
    /// This stub matches only whole names, whereas Unity's GameObject.Find also reads a name
    /// containing '/' as a path through the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.ActiveObjects.FirstOrDefault(g => g.name == name);
    /// <summary>
    /// A tag that is not defined gives null here and an empty array below, unlike Unity, which
    /// throws for an undefined tag.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects.FirstOrDefault(g => g.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects.Where(g => g.tag == tag).ToArray();

    internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
        map[this] = copy;
        map[transform] = copy.transform;
        copy.transform.Attach(parent);
        copy.transform.localPosition = transform.localPosition;
        copy.transform.localRotation = transform.localRotation;
        foreach (Component part in components.Where(c => !(c is Transform)))
        {
            map[part] = part.CopyTo(copy);
        }
        foreach (Transform child in transform.children)
        {
            child.gameObject.Copy(copy.transform, map);
        }
        return copy;
    }
}

public class Component : Object
{
    internal bool started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public bool CompareTag(string value) => gameObject.CompareTag(value);
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject owner)
    {
        // MemberwiseClone copies every field, private and unserialized ones included, and leaves
        // lists and other reference fields shared with the original. Unity rebuilds only
        // serialized fields and gives the copy its own collections. Remap below redirects only
        // single Object fields and Object[] arrays, so a List of objects still names the
        // original's parts.
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        copy.started = false;
        owner.components.Add(copy);
        return copy;
    }

    // Points the script's fields (and arrays of them) that name parts of the original at the copy's.
    internal void Remap(Dictionary<Object, Object> map)
    {
        for (Type type = GetType(); type.Assembly != typeof(Object).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                object value = field.GetValue(this);
                if (value is Object part && map.TryGetValue(part, out Object copy))
                {
                    field.SetValue(this, copy);
                }
                else if (value is Object[] parts)
                {
                    var copies = (Object[])parts.Clone();
                    for (int i = 0; i < copies.Length; i++)
                    {
                        if (!(copies[i] is null) && map.TryGetValue(copies[i], out copy)) copies[i] = copy;
                    }
                    field.SetValue(this, copies);
                }
            }
        }
    }
}

public class Transform : Component
{
    internal readonly List<Transform> children = new();
    private Transform parentTransform;

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
        get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
        set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
    }

    public Quaternion rotation
    {
        get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
        set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    public Transform parent
    {
        get => parentTransform;
        set => SetParent(value);
    }

    /// <summary>Keeps the world position and rotation.</summary>
    public void SetParent(Transform value)
    {
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        Attach(value);
        position = worldPosition;
        rotation = worldRotation;
    }

    internal void Attach(Transform value)
    {
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
    }

    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// Only direct children whose name matches exactly are found, whereas Unity's Transform.Find
    /// also follows '/' paths to deeper descendants.
    /// </summary>
    public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    /// <summary>Runs the routine up to its first yield now, the rest in later frames.</summary>
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute { }

public enum RuntimeInitializeLoadType { BeforeSceneLoad }

[AttributeUsage(AttributeTargets.Method)]
public class RuntimeInitializeOnLoadMethodAttribute : Attribute
{
    public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;

    public RuntimeInitializeLoadType loadType { get; }
}
