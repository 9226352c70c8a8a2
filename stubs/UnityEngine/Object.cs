// Stand-in for the Unity engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // Unity's fake null: a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
    public static bool operator !=(Object a, Object b) => !(a == b);
    private static bool Alive(Object o) => o is not null && !o.destroyed;

    public static void Destroy(Object o)
    {
        // Only a GameObject is destroyed here and a component passed in is left alone; Unity
        // removes such a component from its object.
        if (o is GameObject gameObject && gameObject != null) Engine.doomed.Add(gameObject);
    }

    public static T[] FindObjectsOfType<T>() =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

    // Copies the hierarchy; references into it point at the copies.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var copies = new Dictionary<object, object>();
        GameObject copy = Copy(original as GameObject, null, copies);
        foreach (Component component in copies.Values.OfType<Component>().Where(c => c is not Transform))
            for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value != null && copies.TryGetValue(value, out object replacement)) field.SetValue(component, replacement);
                    else if (value is UnityEvent unityEvent) field.SetValue(component, unityEvent.Copy(copies));
                }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        // The copy is always made active here; Unity keeps the original's active state.
        copy.SetActive(true);
        return (T)(object)copy;
    }

    private static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
    {
        var copy = new GameObject(original.name) { layer = original.layer, active = original.active };
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        (copy.transform.localPosition, copy.transform.localRotation, copy.transform.localScale) = (original.transform.localPosition, original.transform.localRotation, original.transform.localScale);
        copy.transform.Attach(parent);
        foreach (Component component in original.components.Where(c => c is not Transform))
        {
            // Every field, private ones included, is copied shallowly here, so lists are shared
            // with the original; Unity copies only serialized fields.
            var clone = (Component)component.MemberwiseClone();
            if (clone is MonoBehaviour behaviour) behaviour.started = false;
            copy.components.Add(clone);
            copies[component] = clone;
        }
        foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
        return copy;
    }
}

public class GameObject : Object
{
    public Transform transform;
    public int layer;
    internal bool active = true;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// This only sets the flag; OnEnable and OnDisable are not sent here, as they are in Unity.
    /// </summary>
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        // Awake waits for the next Engine.Frame here, while Unity calls it inside AddComponent and
        // Instantiate.
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    /// <summary>
    /// Inactive children are searched too here; Unity skips them unless told to include them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => transform.Walk().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
    public T GetComponentInParent<T>() => transform.parent is null || GetComponent<T>() != null ? GetComponent<T>() : transform.parent.gameObject.GetComponentInParent<T>();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

    // Calls a message such as Update by name, private ones too; an exception is logged.
    internal void Send(string message, object argument = null)
    {
        if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument }); }
        catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
    }
}

// Scale applies to the object itself only, not to its children's positions.
public class Transform : Component
{
    public Transform parent { get; private set; }
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Vector3 position
    {
        get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }
    public Quaternion rotation
    {
        get => parent is null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
    }
    public Vector3 localEulerAngles
    {
        get => localRotation.eulerAngles;
        set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
    }
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 up => rotation * new Vector3(0, 1, 0);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Transform root => parent is null ? this : parent.root;

    public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

    // Keeps the world position and rotation, as Unity's SetParent does by default.
    public void SetParent(Transform newParent)
    {
        (Vector3 worldPosition, Quaternion worldRotation) = (position, rotation);
        Attach(newParent);
        (position, rotation) = (worldPosition, worldRotation);
    }

    internal void Attach(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    internal IEnumerable<Transform> Walk() => children.ToList().SelectMany(c => c.Walk()).Prepend(this);
}

public class SerializeField : Attribute
{
}
