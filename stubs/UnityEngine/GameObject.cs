// Stand-in for the Unity engine: GameObject (hierarchy node with components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> all = new List<GameObject>(); // live scene objects
    internal static bool loadingAsset;
    internal readonly List<Component> comps = new List<Component>();
    internal bool asset, cachedActive, dying;
    bool _activeSelf = true;
    readonly Transform _transform;
    /// <summary>
    /// Any int is accepted; Unity's GameObject.layer only takes 0 to 31 and logs an error
    /// otherwise.
    /// </summary>
    public int layer;

    public GameObject(string name) : this(name, false) => cachedActive = !asset;
    // building: a copy that activates (Refresh) once complete
    internal GameObject(string name, bool building)
    {
        this.name = name;
        asset = loadingAsset;
        _transform = new Transform();
        _transform.go = this;
        comps.Add(_transform);
        if (!asset) all.Add(this);
    }

    public Transform transform => _transform;
    public GameObject gameObject => this;
    public bool activeSelf => _activeSelf;
    public bool activeInHierarchy
    {
        get
        {
            if (!_activeSelf || asset || dying || destroyed) return false;
            Transform p = _transform._parent;
            return p is null || p.gameObject.activeInHierarchy;
        }
    }
    public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

    public void SetActive(bool value)
    {
        // A destroyed object ignores SetActive here; Unity throws a MissingReferenceException for
        // it.
        if (_activeSelf == value || destroyed) return;
        _activeSelf = value;
        Refresh();
    }
    internal void SetActiveRaw(bool value) => _activeSelf = value;

    // delivers Awake/OnEnable/OnDisable where active-in-hierarchy changed, down the tree
    internal void Refresh()
    {
        bool now = activeInHierarchy;
        if (now != cachedActive)
        {
            cachedActive = now;
            foreach (Component c in comps.ToArray())
            {
                if (cachedActive != now) break;
                if (now) c.Activate(); else c.Deactivate();
            }
        }
        foreach (Transform ch in _transform.children.ToArray()) ch.gameObject.Refresh();
    }

    internal void DestroyTree()
    {
        dying = true;
        Refresh();
        Transform p = _transform._parent;
        if (!(p is null)) p.children.Remove(_transform);
        _transform._parent = null;
        Kill();
    }

    void Kill()
    {
        foreach (Component c in comps.ToArray())
        {
            c.Dispose();
            c.destroyed = true;
        }
        foreach (Transform ch in _transform.children.ToArray()) ch.gameObject.Kill();
        destroyed = true;
        all.Remove(this);
    }

    internal void RemoveComponent(Component c)
    {
        if (cachedActive) c.Deactivate();
        c.Dispose();
        comps.Remove(c);
        c.destroyed = true;
    }

    internal Component AddRaw(Type t)
    {
        var c = (Component)Activator.CreateInstance(t, true);
        c.go = this;
        comps.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public Component AddComponent(Type t)
    {
        Component c = AddRaw(t);
        if (cachedActive) c.Activate();
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in comps) if (c is T) return (T)(object)c;
        return default(T);
    }
    public Component GetComponent(Type t)
    {
        foreach (Component c in comps) if (t.IsInstanceOfType(c)) return c;
        return null;
    }
    public T[] GetComponents<T>()
    {
        var l = new List<T>();
        foreach (Component c in comps) if (c is T) l.Add((T)(object)c);
        return l.ToArray();
    }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        return Collect(typeof(T), true, includeInactive).ConvertAll(c => (T)(object)c).ToArray();
    }

    List<Component> Collect(Type t, bool deep, bool inactive, List<Component> l = null)
    {
        l = l ?? new List<Component>();
        if (deep && !inactive && !activeInHierarchy) return l;
        foreach (Component c in comps) if (t.IsInstanceOfType(c)) l.Add(c);
        if (deep) foreach (Transform ch in _transform.children) ch.gameObject.Collect(t, true, inactive, l);
        return l;
    }

    public void SendMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => Send(methodName, value, true, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, false, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, true, options);

    void Send(string methodName, object value, bool hasArg, SendMessageOptions options)
    {
        bool found = false;
        if (cachedActive)
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed) found |= Msg.Call((MonoBehaviour)c, methodName, value, hasArg);
        if (!found && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
    }

    // by name among active scene objects; "a/b" walks a path from an object named a ("/a/b": a root)
    public static GameObject Find(string name)
    {
        string first = name, rest = null;
        bool rootOnly = name.StartsWith("/");
        string path = name.Trim('/');
        int i = path.IndexOf('/');
        if (i >= 0 || rootOnly) { first = i >= 0 ? path.Substring(0, i) : path; rest = i >= 0 ? path.Substring(i + 1) : null; }
        foreach (GameObject go in all.ToArray())
        {
            if (!go.cachedActive || go.name != first || rootOnly && !(go._transform._parent is null)) continue;
            if (rest == null) return go;
            Transform t = go._transform.Find(rest);
            if (t != null && t.gameObject.cachedActive) return t.gameObject;
        }
        return null;
    }
}
