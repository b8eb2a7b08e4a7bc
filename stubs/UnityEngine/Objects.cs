// Stand-in for the Unity engine: the scene's objects and their components.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // a destroyed or missing object tests false
    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    // clones a GameObject with copies of its components
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        // Copies only the object's own components, with no child objects, unlike Unity, which
        // clones the whole hierarchy under the original.
        GameObject g = original as GameObject, clone = new(g.name) { tag = g.tag, layer = g.layer, active = g.active };
        foreach (Component c in g.components)
        {
            Component copy = (Component)c.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
        }
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone as T;
    }

    public static void Destroy(Object obj)
    {
        // Takes effect at once and spares child objects, unlike Unity, which destroys the whole
        // hierarchy after the current frame's updates.
        obj.destroyed = true;
        if (obj is GameObject g)
        {
            Host.objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
        }
    }

    public static T FindObjectOfType<T>() where T : Object => Host.Live().OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal bool active = true;
    internal List<Component> components = new();

    public GameObject(string name = "")
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Host.objects.Add(this);
    }

    public bool activeSelf => active;
    /// <summary>
    /// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's behaviours.
    /// </summary>
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// The transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
    /// unlike Unity, which returns the object's Transform.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName, object value = null) =>
        components.ToList().ForEach(c => Host.Call(c, methodName, value == null ? [] : [value]));

    // active objects only
    public static GameObject Find(string name) => Host.objects.Find(g => g.active && g.name == name);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
}

public class MonoBehaviour : Component
{
    internal bool started;

    // runs to the first yield now, then on in the player loop
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) { Host.coroutines.Add(routine); }
    }
}

// world positions; a parent only holds its children
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    List<Transform> children = new();

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public void SetParent(Transform parent) => parent.children.Add(this);
    public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation.Turned(xAngle, yAngle, zAngle);
    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    internal HashSet<Collider> touching = new();
}

// a sphere about the object's position
public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class Collision { public GameObject gameObject; }

public class Camera : Component
{
    public static Camera main => Host.objects.Find(g => g.active && g.tag == "MainCamera")?.GetComponent<Camera>();
}

public class Animator : Component
{
    public string state; // the state last played
    public void Play(string stateName) => state = stateName;
}

// no sound is made
public class AudioSource : Component
{
    public float time, pitch = 1;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip) { }
}

// a blank placeholder
public class AudioClip : Object { }

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
}

public class SerializeField : System.Attribute { }

public class RangeAttribute : System.Attribute
{
    public RangeAttribute(float min, float max) { }
}
