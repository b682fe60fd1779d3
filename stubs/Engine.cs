// Stand-in for the Unity player loop and its input, preferences, cursor and quitting. Engine is the
// one class that only the host (example/ and tests/) calls: it registers scene builders, loads scenes,
// runs frames, presses keys and changes focus. A script's exception is reported and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public const float FrameSeconds = 0.02f;

    internal static readonly List<GameObject> objects = new();
    internal static readonly HashSet<KeyCode> held = new(), down = new(), up = new();
    internal static string sceneName;
    internal static string pendingScene;

    private static readonly Dictionary<string, Action> scenes = new();
    private static readonly List<Routine> routines = new();
    private static readonly HashSet<Assembly> initialized = new();
    private static GameObject mouseTarget;
    private static int frame;

    private class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float wait;
        public int frame;
    }

    /// <summary>Where the engine reports scene loads and scripts' errors.</summary>
    public static Action<string> Log = Console.WriteLine;

    /// <summary>Every active object, in the order it was made.</summary>
    public static List<GameObject> ActiveObjects => objects.Where(g => g.activeInHierarchy).ToList();

    public static void AddScene(string name, Action build) => scenes[name] = build;

    /// <summary>Forgets every object, key, preference and connection, as a fresh start of the game.</summary>
    public static void Reset()
    {
        foreach (GameObject g in objects) Destroy(g);
        objects.Clear();
        routines.Clear();
        held.Clear();
        down.Clear();
        up.Clear();
        pendingScene = sceneName = null;
        mouseTarget = null;
        PlayerPrefs.values.Clear();
        Cursor.visible = true;
        Application.Forget();
        Physics.Reset();
        NetworkServer.active = false;
        NetworkServer.connections.Clear();
    }

    /// <summary>Runs the scripts' BeforeSceneLoad methods once, then loads the first scene.</summary>
    public static void Begin(string scene, Assembly scripts)
    {
        if (initialized.Add(scripts))
        {
            foreach (MethodInfo method in scripts.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                {
                    method.Invoke(null, null);
                }
            }
        }
        Load(scene);
    }

    /// <summary>
    /// Each frame here runs FixedUpdate exactly once, before Update. Unity instead runs it zero or
    /// more times a frame, by the fixed timestep.
    /// </summary>
    public static void Frame()
    {
        frame++;
        StartNew();
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) Send(b, "FixedUpdate");
        Physics.Triggers();
        if (down.Contains(KeyCode.Mouse0))
        {
            mouseTarget = Physics.UnderMouse();
            Send(mouseTarget, "OnMouseDown");
        }
        if (up.Contains(KeyCode.Mouse0) && mouseTarget)
        {
            Send(mouseTarget, "OnMouseUp");
            mouseTarget = null;
        }
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) Send(b, "Update");
        foreach (Routine r in routines.ToList())
        {
            if (!r.owner || !r.owner.gameObject.activeInHierarchy)
            {
                routines.Remove(r);
            }
            else if (r.frame < frame && (r.wait -= FrameSeconds) <= 0.0001f && !Step(r))
            {
                routines.Remove(r);
            }
        }
        down.Clear();
        up.Clear();
        if (pendingScene != null)
        {
            string scene = pendingScene;
            pendingScene = null;
            Load(scene);
        }
    }

    // A behaviour's Start runs before its first frame.
    private static void StartNew()
    {
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started && Runs(b)))
        {
            b.started = true;
            Send(b, "Start");
        }
    }

    /// <summary>Presses (or lets go of) a key or mouse button, then runs one frame.</summary>
    public static void Press(KeyCode key, bool pressed)
    {
        if (pressed)
        {
            held.Add(key);
            down.Add(key);
        }
        else
        {
            held.Remove(key);
            up.Add(key);
        }
        Frame();
    }

    /// <summary>The window gains or loses focus, then one frame runs.</summary>
    public static void Focus(bool focused)
    {
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) Send(b, "OnApplicationFocus", focused);
        Frame();
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
    {
        var routine = new Routine { owner = owner, body = body, frame = frame };
        if (Step(routine)) routines.Add(routine);
    }

    // Runs the routine to its next yield; false once it has finished.
    private static bool Step(Routine routine)
    {
        try
        {
            if (!routine.body.MoveNext()) return false;
        }
        catch (Exception e)
        {
            Log("error: " + e.Message);
            return false;
        }
        routine.wait = routine.body.Current is WaitForSeconds w ? w.seconds : 0;
        return true;
    }

    private static bool Runs(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

    internal static void Send(GameObject target, string message, params object[] args)
    {
        if (!target) return;
        foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>()) Send(b, message, args);
    }

    private static void Send(MonoBehaviour b, string message, params object[] args)
    {
        MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null || method.GetParameters().Length != args.Length || !Runs(b)) return;
        try
        {
            method.Invoke(b, args);
        }
        catch (TargetInvocationException e)
        {
            Log("error: " + e.InnerException.Message);
        }
    }

    // Destroys every object not kept by DontDestroyOnLoad, builds the scene, then raises sceneLoaded.
    private static void Load(string name)
    {
        if (!scenes.TryGetValue(name, out Action build))
        {
            Log("unknown scene " + name);
            return;
        }
        foreach (GameObject g in objects.Where(g => !Root(g).kept).ToList())
        {
            Destroy(g);
            objects.Remove(g);
        }
        sceneName = name;
        build();
        Log("scene " + name);
        try
        {
            SceneManager.Loaded(new Scene(name));
        }
        catch (Exception e)
        {
            Log("error: " + e.Message);
        }
        StartNew();
    }

    private static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

    private static void Destroy(GameObject g)
    {
        g.destroyed = true;
        foreach (Component c in g.components) c.destroyed = true;
    }
}

public static class Input
{
    public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    /// <summary>
    /// Any button above 0 gives a value past Mouse0 that no press can add here, so only the left
    /// button ever reports. In Unity, buttons 1 and 2 are the right and middle buttons.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => Engine.down.Contains(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => Engine.up.Contains(KeyCode.Mouse0 + button);
}

/// <summary>
/// Only these keys exist here, numbered 0 to 9 in this order, unlike Unity's KeyCode, which has
/// many more keys with other values (Space is 32).
/// </summary>
public enum KeyCode { Space, A, B, D, M, N, Q, S, W, Mouse0 }

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory here and Engine.Reset clears them, unlike Unity, which keeps
    /// preferences between runs. Only int values are offered.
    /// </summary>
    internal static readonly Dictionary<string, int> values = new();

    public static void SetInt(string key, int value) => values[key] = value;
    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
}

public static class Cursor
{
    public static bool visible = true;
}

public static class Application
{
    public static event Action quitting;

    /// <summary>
    /// Raising quitting is all that Quit does here, whereas a Unity player also shuts down.
    /// </summary>
    public static void Quit() => quitting?.Invoke();

    internal static void Forget() => quitting = null;
}
