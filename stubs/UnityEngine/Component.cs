// Stand-in for the Unity engine: Component, Behaviour and Transform (parent/children, local and world placement).
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go is null ? null : go.transform;
    public override string name { get { return go is null ? base.name : go.name; } set { if (go is null) base.name = value; else go.name = value; } }
    public AudioSource audio => GetComponent<AudioSource>();

    internal virtual void Activate() { }
    internal virtual void Deactivate() { }
    internal virtual void Dispose() { }

    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName) => go.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    internal bool _enabled = true;
    public bool enabled
    {
        get { return _enabled; }
        set { if (_enabled != value) { _enabled = value; EnabledChanged(); } }
    }
    internal virtual void EnabledChanged() { }
}

public class Transform : Component
{
    internal Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();
    Vector3 lp, ls = Vector3.one;
    Quaternion lr = Quaternion.identity;

    public Vector3 localPosition { get { return lp; } set { lp = value; } }
    public Vector3 localScale { get { return ls; } set { ls = value; } }
    public Quaternion localRotation { get { return lr; } set { lr = value; } }
    public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
    public Vector3 position
    {
        get { return _parent is null ? lp : _parent.TransformPoint(lp); }
        set { lp = _parent is null ? value : _parent.InverseTransformPoint(value); }
    }
    public Quaternion rotation
    {
        get { return _parent is null ? lr : _parent.rotation * lr; }
        set { lr = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
    }
    /// <summary>
    /// Multiplies the scales per axis and ignores rotation; Unity derives lossyScale from the world
    /// matrix, so the two differ under rotated parents with non-uniform scale.
    /// </summary>
    public Vector3 lossyScale => _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls);

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = lr * Vector3.Scale(ls, p) + lp;
        return _parent is null ? v : _parent.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 w)
    {
        Vector3 p = Quaternion.Inverse(lr) * ((_parent is null ? w : _parent.InverseTransformPoint(w)) - lp);
        return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
    }
    static float Div(float a, float b) => b == 0f ? 0f : a / b;

    public Transform parent { get { return _parent; } set { SetParent(value); } }
    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        if (ReferenceEquals(p, _parent)) return;
        Vector3 wp = position, wsc = lossyScale;
        Quaternion wr = rotation;
        Attach(p);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            Vector3 ps = p is null ? Vector3.one : p.lossyScale;
            ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
        }
        go.Refresh();
    }
    internal void Attach(Transform p)
    {
        if (!(_parent is null)) _parent.children.Remove(this);
        _parent = p;
        if (!(p is null)) p.children.Add(this);
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    // path of child names "a/b"; inactive children are found too
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            if (part.Length == 0) continue;
            Transform next = null;
            foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
            if (next is null) return null;
            t = next;
        }
        return t;
    }
    public Transform FindChild(string path) => Find(path);
}
