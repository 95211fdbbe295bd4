// Stand-in for NGUI: EventDelegate, a callback or a named method on a MonoBehaviour.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (mCallback == null)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return false;
            // Only parameterless methods are found; NGUI's EventDelegate can also bind methods
            // that take parameters.
            MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (m == null) return false;
            mCallback = m.CreateDelegate<Callback>(target);
        }
        mCallback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }
}
