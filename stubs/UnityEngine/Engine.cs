// Stand-in for the Unity engine: the player loop, time, input, physics and JSON, driven by the host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine;

// the host's side: the scene, the keys held and one call a frame
public static class Host
{
    public static List<GameObject> objects = new();
    public static HashSet<KeyCode> keys = new();
    public static bool quit; // set by Application.Quit
    internal static HashSet<KeyCode> lastKeys = new();
    internal static List<IEnumerator> coroutines = new();
    internal static float levelLoaded;

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        IEnumerator[] waiting = coroutines.ToArray();
        foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>())
        {
            if (!b.started) { b.started = true; Call(b, "Start"); }
        }
        foreach (Component c in Live()) { Call(c, "FixedUpdate"); }
        foreach (Rigidbody rb in Live().OfType<Rigidbody>()) { Move(rb); }
        foreach (Component c in Live()) { Call(c, "Update"); }
        foreach (IEnumerator routine in waiting)
        {
            (routine.Current as AsyncOperation)?.task.Wait();
            if (!routine.MoveNext()) { coroutines.Remove(routine); }
        }
        lastKeys = new HashSet<KeyCode>(keys);
        if (SceneManager.loading >= 0)
        {
            objects.Clear();
            coroutines.Clear();
            levelLoaded = Time.time;
            SceneManager.scenes[SceneManager.active = SceneManager.loading]();
            SceneManager.loading = -1;
        }
    }

    // the live components of active objects
    internal static IEnumerable<Component> Live() =>
        objects.ToArray().SelectMany(g => g.components.ToArray()).Where(c => c && c.gameObject.active);

    internal static void Call(Component c, string method, params object[] args) =>
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

    // moves the body, then tells it of each new touch
    static void Move(Rigidbody rb)
    {
        rb.transform.position += rb.velocity * Time.deltaTime;
        Collider own = rb.GetComponent<Collider>();
        foreach (Collider other in Live().OfType<Collider>())
        {
            if (other == own || !rb) { continue; }
            // Every collider counts as a sphere of its radius here, and only Enter messages are
            // sent, unlike Unity, which uses each collider's shape and also sends Stay and Exit
            // messages.
            if (Vector3.Distance(rb.transform.position, other.transform.position) >= own.radius + other.radius)
            {
                rb.touching.Remove(other);
            }
            else if (rb.touching.Add(other))
            {
                if (other.isTrigger) { rb.gameObject.SendMessage("OnTriggerEnter", other); }
                else { rb.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject }); }
            }
        }
    }
}

public static class Time
{
    public static float time;
    /// <summary>
    /// The step is fixed and FixedUpdate runs once each frame, unlike Unity, where deltaTime
    /// follows the real frame time.
    /// </summary>
    public static float deltaTime = 0.02f;
    public static float timeSinceLevelLoad => time - Host.levelLoaded;
}

/// <summary>
/// Only these seven keys exist in this stub.
/// </summary>
public enum KeyCode { W, A, S, D, E, R, Escape }

public static class Input
{
    public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Host.lastKeys.Contains(key);

    // Unity's default axes: W/S and D/A
    public static float GetAxisRaw(string axisName) =>
        axisName == "Vertical" ? Axis(KeyCode.W, KeyCode.S) : Axis(KeyCode.D, KeyCode.A);

    static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
}

public static class Physics
{
    // the colliders that reach into the sphere
    public static Collider[] OverlapSphere(Vector3 position, float radius) => Host.Live().OfType<Collider>()
        .Where(c => Vector3.Distance(c.transform.position, position) < radius + c.radius).ToArray();
}

public static class Application
{
    public static void Quit() => Host.quit = true;
}

// a coroutine that yields it resumes in the next frame once its task is done
public class AsyncOperation { internal Task task; }

public static class JsonUtility
{
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}
