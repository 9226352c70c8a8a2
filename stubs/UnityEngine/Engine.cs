// Stand-in for the Unity engine: the frame loop, time, input, saving and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine;

// The host's side of the engine: it runs the frames.
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
    private static List<(MonoBehaviour owner, IEnumerator steps, float wake)> routines = new();

    // Awake, Start (once) and Update of active behaviours, coroutines, physics, destroys, a pending load.
    public static void Frame()
    {
        MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
        // Awake here waits until the behaviour is enabled; Unity calls Awake once the object is
        // active, even if the component is disabled.
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Runs(b))) behaviour.Send("Awake");
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Runs(b)))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b))) behaviour.Send("Update");
        foreach (var routine in routines.ToList().Where(r => Runs(r.owner) && r.wake <= Time.time))
        {
            routines.Remove(routine);
            Step(routine.owner, routine.steps);
        }
        Physics.Step();
        doomed.ForEach(Remove);
        doomed.Clear();
        if (SceneManager.pending is int buildIndex)
        {
            SceneManager.pending = null;
            objects.ToList().ForEach(Remove);
            routines.Clear();
            SceneManager.builders[buildIndex]();
            SceneManager.operation.isDone = true;
        }
        objects.RemoveAll(o => o.destroyed);
        Time.time += Time.deltaTime;
    }

    private static bool Runs(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

    internal static void Step(MonoBehaviour owner, IEnumerator steps)
    {
        bool running = false;
        try { running = steps.MoveNext(); }
        catch (Exception e) { Debug.Log(e); }
        if (running) routines.Add((owner, steps, Time.time + (steps.Current is WaitForSeconds wait ? wait.seconds : 0)));
    }

    private static void Remove(GameObject gameObject)
    {
        foreach (Transform t in gameObject.transform.Walk().Where(t => !t.gameObject.destroyed))
        {
            foreach (MonoBehaviour behaviour in t.gameObject.components.OfType<MonoBehaviour>())
            {
                if (t.gameObject.activeInHierarchy) behaviour.Send("OnDisable");
                behaviour.Send("OnDestroy");
            }
            t.gameObject.destroyed = true;
            t.gameObject.components.ForEach(c => c.destroyed = true);
        }
        gameObject.transform.Attach(null);
    }
}

public static class Time
{
    /// <summary>
    /// Each frame adds a fixed 0.02 s here, while Unity measures deltaTime for every frame.
    /// </summary>
    public static float deltaTime = 0.02f;
    internal static float time;
}

// Set by the host each frame: keys held, keys pressed this frame, mouse axes.
public static class Input
{
    public static HashSet<string> keys = new HashSet<string>(), keysDown = new HashSet<string>();
    public static Dictionary<string, float> axes = new Dictionary<string, float>();

    // Unity's input settings: the movement axes follow WASD.
    public static float GetAxis(string axisName) => axisName switch
    {
        "Horizontal" => (GetKey("d") ? 1 : 0) - (GetKey("a") ? 1 : 0),
        "Vertical" => (GetKey("w") ? 1 : 0) - (GetKey("s") ? 1 : 0),
        _ => axes.GetValueOrDefault(axisName)
    };
    /// <summary>
    /// This gives the same value as GetAxis here; in Unity, GetAxis smooths the keyboard axes while
    /// GetAxisRaw does not.
    /// </summary>
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    public static bool GetKey(string key) => keys.Contains(key);
    public static bool GetKeyDown(string key) => keysDown.Contains(key);
    public static bool GetMouseButton(int button) => GetKey("mouse" + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse" + button);
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Application
{
    public static string persistentDataPath;
    public static event Action quitting;
    /// <summary>
    /// This only raises quitting and the program keeps running, unlike Unity's Quit, which closes
    /// the player.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public static class JsonUtility
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AsyncOperation
{
    public bool isDone;
}
