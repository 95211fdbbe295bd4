// Stand-in for the Unity engine: the frame loop the host drives (Host), Time, Input, Touch, KeyCode, Screen.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public static class Host
{
    class Timer { public MonoBehaviour owner; public string name; public double at; public Action act; }

    static readonly List<Coroutine> routines = new List<Coroutine>();
    static readonly List<Timer> timers = new List<Timer>();

    // one frame: Start (first time), Update, coroutines, Invoke, LateUpdate, end-of-frame coroutines
    public static void RunFrames(int n = 1)
    {
        for (int i = 0; i < n; i++)
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Live()) if (!mb.started && mb.enableCalled && !mb.destroyed) { mb.started = true; Msg.Call(mb, "Start"); }
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enableCalled && !mb.destroyed) Msg.Call(mb, "Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.frame >= Time.frameCount || c.wait is Coroutine || c.wait is WaitForEndOfFrame) continue;
                if (c.wait is WaitForSeconds && Time.timeD + 1e-6 < c.resumeAt) continue;
                Step(c);
            }
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t) || Time.timeD + 1e-6 < t.at) continue;
                timers.Remove(t);
                if (t.act != null) t.act();
                else if (t.owner && !Msg.Call(t.owner, t.name)) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enableCalled && !mb.destroyed) Msg.Call(mb, "LateUpdate");
            foreach (Coroutine c in routines.ToArray()) if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
            Input.EndFrame();
        }
    }

    // destroys every object and clears engine state (tests call it between runs)
    public static void Reset()
    {
        foreach (GameObject go in GameObject.all.ToArray())
            if (go && go.transform.parent is null) Object.Destroy(go);
        GameObject.all.Clear();
        routines.Clear();
        timers.Clear();
        Time.Reset();
        Input.Reset();
        Resources.ClearCache();
        Camera.current = null;
    }

    static List<MonoBehaviour> Live()
    {
        var l = new List<MonoBehaviour>();
        foreach (GameObject go in GameObject.all.ToArray())
            if (go.cachedActive) foreach (Component c in go.comps) if (c is MonoBehaviour) l.Add((MonoBehaviour)c);
        return l;
    }

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
    {
        if (!owner.go.cachedActive)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner, routine = routine, method = method };
        routines.Add(c);
        Step(c);
        return c;
    }

    static void Step(Coroutine co)
    {
        while (!co.done)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            IEnumerator nested = y as IEnumerator;
            if (nested != null) y = co.owner.StartCoroutine(nested);
            Coroutine sub = y as Coroutine;
            if (sub != null)
            {
                if (sub.done) continue;
                co.wait = sub;
                (sub.waiters = sub.waiters ?? new List<Coroutine>()).Add(co);
                return;
            }
            co.wait = y;
            co.frame = Time.frameCount;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) co.resumeAt = Time.timeD + w.seconds;
            return;
        }
    }

    static void Finish(Coroutine co)
    {
        co.done = true;
        routines.Remove(co);
        if (co.waiters != null)
            foreach (Coroutine w in co.waiters) if (!w.done && w.wait == co) { w.wait = null; Step(w); }
    }

    internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
    {
        foreach (Coroutine c in routines.ToArray())
            if (ReferenceEquals(c.owner, owner) && match(c)) { c.done = true; routines.Remove(c); }
    }

    internal static void AddTimer(MonoBehaviour owner, string name, float delay, Action act)
    {
        timers.Add(new Timer { owner = owner, name = name, at = Time.timeD + delay, act = act });
    }
    internal static void CancelTimers(MonoBehaviour owner, string name)
    {
        timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (name == null || t.name == name));
    }
}

public static class Time
{
    internal const float step = 1f / 30f;
    internal static double timeD, realD;
    static float scale = 1f;
    public static float time => (float)timeD;
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    /// <summary>
    /// This grows by the fixed step each frame, not with the wall clock as in Unity.
    /// </summary>
    public static float realtimeSinceStartup => (float)realD;
    public static int frameCount { get; private set; }
    public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

    /// <summary>
    /// Every frame advances by a fixed 1/30 s; Unity measures deltaTime from the real frame
    /// duration, so it varies.
    /// </summary>
    internal static void Advance()
    {
        frameCount++;
        unscaledDeltaTime = step;
        deltaTime = step * scale;
        timeD += deltaTime;
        realD += step;
    }
    internal static void Reset()
    {
        timeD = realD = 0;
        frameCount = 0;
        scale = 1f;
        deltaTime = unscaledDeltaTime = step;
    }
    static Time() => Reset();
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

/// <summary>
/// Only position and phase; Unity's Touch also has fingerId, deltaPosition, tapCount and more.
/// </summary>
public struct Touch
{
    public Vector2 position;
    public TouchPhase phase;
}

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
}

// keys and touches set by the host hold for the next frame only; the mouse follows the first touch
public static class Input
{
    static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
    static Touch[] pendingTouches, current = new Touch[0];

    /// <summary>
    /// Settable by the host here; in Unity mousePosition is read-only and follows the real pointer.
    /// </summary>
    public static Vector3 mousePosition { get; set; }
    public static void SetKeyDown(KeyCode k) => pending.Add(k);
    public static void SetTouches(params Touch[] t) => pendingTouches = t;

    public static bool GetKeyDown(KeyCode k) => down.Contains(k);
    public static int touchCount => current.Length;
    public static Touch GetTouch(int index) => current[index];

    internal static void BeginFrame()
    {
        down = pending;
        pending = new HashSet<KeyCode>();
        current = pendingTouches ?? new Touch[0];
        pendingTouches = null;
        if (current.Length > 0) mousePosition = current[0].position;
    }
    internal static void EndFrame()
    {
        down = new HashSet<KeyCode>();
        current = new Touch[0];
    }
    internal static void Reset()
    {
        pending.Clear(); down.Clear();
        pendingTouches = null;
        current = new Touch[0];
        mousePosition = Vector3.zero;
    }
}

public static class Screen
{
    /// <summary>
    /// Fixed at 720 by 1280; Unity reports the actual screen size.
    /// </summary>
    public static int width => 720;
    public static int height => 1280;
}
