// Stand-in for the Unity engine: MonoBehaviour life cycle, messages by name (reflection), coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal bool awoken, enableCalled, started;

    internal override void Activate()
    {
        if (!awoken)
        {
            awoken = true;
            Msg.Call(this, "Awake");
            if (destroyed || !go.cachedActive) return;
        }
        if (_enabled && !enableCalled) { enableCalled = true; Msg.Call(this, "OnEnable"); }
    }
    internal override void Deactivate()
    {
        if (enableCalled) { enableCalled = false; Msg.Call(this, "OnDisable"); }
        StopAllCoroutines();
    }
    internal override void EnabledChanged()
    {
        if (!awoken || !go.cachedActive) return;
        if (_enabled && !enableCalled) { enableCalled = true; Msg.Call(this, "OnEnable"); }
        else if (!_enabled && enableCalled) { enableCalled = false; Msg.Call(this, "OnDisable"); }
    }
    internal override void Dispose()
    {
        StopAllCoroutines();
        CancelInvoke();
        if (awoken) Msg.Call(this, "OnDestroy");
    }

    public Coroutine StartCoroutine(IEnumerator routine) => Host.Start(this, routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        MethodInfo m = Msg.Pick(GetType(), methodName, value, value != null);
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
        return Host.Start(this, routine, methodName);
    }
    /// <summary>
    /// Only the by-name stop exists here; Unity also stops a coroutine when given its IEnumerator
    /// or its Coroutine.
    /// </summary>
    public void StopCoroutine(string methodName) => Host.Stop(this, c => c.method == methodName);
    public void StopAllCoroutines() => Host.Stop(this, c => true);

    public void Invoke(string methodName, float time) => Host.AddTimer(this, methodName, time, null);
    public void CancelInvoke() => Host.CancelTimers(this, null);
    public void CancelInvoke(string methodName) => Host.CancelTimers(this, methodName);
}

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string method;
    internal bool done;
    internal object wait;
    internal double resumeAt;
    internal int frame;
    internal List<Coroutine> waiters;
}

// message methods by name, private ones and those of base classes included; cached per type
internal static class Msg
{
    static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

    static MethodInfo[] Find(Type type, string name)
    {
        MethodInfo[] r;
        lock (cache)
        {
            if (cache.TryGetValue((type, name), out r)) return r;
            var l = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
            return cache[(type, name)] = l.ToArray();
        }
    }

    internal static MethodInfo Pick(Type type, string name, object arg, bool hasArg)
    {
        MethodInfo zero = null;
        foreach (MethodInfo m in Find(type, name))
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) { if (!hasArg) return m; zero = zero ?? m; }
            else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
        }
        return zero;
    }

    // true when the method exists; exceptions are logged and the caller goes on, as in Unity
    internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
    {
        MethodInfo m = Pick(mb.GetType(), name, arg, hasArg);
        if (m == null) return false;
        try
        {
            object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            IEnumerator e = r as IEnumerator;
            // Any message method that returns IEnumerator runs as a coroutine here. Unity allows
            // this only for some messages, such as Start, and reports an error for Awake, OnEnable
            // or Update.
            if (e != null) mb.StartCoroutine(e);
        }
        catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        return true;
    }
}
