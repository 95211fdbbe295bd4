// Stand-in for the Unity engine: UnityEngine.Object (null semantics, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string _name = "";
    public virtual string name { get { return _name; } set { _name = value; } }

    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public static bool operator ==(Object a, Object b)
    {
        bool an = !a, bn = !b;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    /// <summary>
    /// Equals compares references only, so a destroyed object is not Equal to null here, while
    /// Unity's Equals applies the same destroyed-means-null rule as ==.
    /// </summary>
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static Object Instantiate(Object original) => Clone(original);
    public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

    public static void Destroy(Object obj, float t = 0f)
    {
        // A zero delay destroys the object at once here, so it tests as null right after the call;
        // Unity waits until after the current Update loop to destroy it.
        if (t > 0f) Host.AddTimer(null, null, t, () => Destroy(obj));
        else DestroyNow(obj);
    }

    static void DestroyNow(Object obj)
    {
        if (!obj) return;
        GameObject go = obj as GameObject;
        Component c = obj as Component;
        // Destroying a Transform destroys its whole GameObject here, while Unity refuses to
        // destroy a Transform and logs an error.
        if (go != null) go.DestroyTree();
        else if (c is Transform) DestroyNow(c.gameObject);
        else if (c != null) c.gameObject.RemoveComponent(c);
        else obj.destroyed = true;
    }

    // deep copy as Unity does: hierarchy, components, serialized field values; references inside the copy are remapped
    static Object Clone(Object original)
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        Component comp = original as Component;
        GameObject src = comp != null ? comp.gameObject : original as GameObject;
        if (src is null)
        {
            // A copy of anything other than a GameObject or component is shallow: lists and other
            // reference-type fields are shared with the original, unlike Unity, which copies the
            // serialized data.
            Object o = (Object)original.MemberwiseClone();
            o.name = original.name + "(Clone)";
            return o;
        }
        var map = new Dictionary<Object, Object>();
        GameObject copy = CopyTree(src, map);
        copy.name = src.name + "(Clone)";
        foreach (var kv in map)
            if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
        Transform t = copy.transform;
        t.localPosition = src.transform.position;
        t.localRotation = src.transform.rotation;
        Views.Bind(copy);
        copy.Refresh();
        return map[original];
    }

    static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name, true);
        go.layer = src.layer;
        go.SetActiveRaw(src.activeSelf);
        Transform st = src.transform, t = go.transform;
        t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
        map[src] = go;
        map[st] = t;
        foreach (Component c in src.comps)
        {
            if (c is Transform) continue;
            Component n = go.AddRaw(c.GetType());
            Behaviour b = c as Behaviour;
            if (b != null) ((Behaviour)n)._enabled = b._enabled;
            map[c] = n;
        }
        foreach (Transform ch in st.children) CopyTree(ch.gameObject, map).transform.Attach(t);
        return go;
    }

    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

    // fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized]; auto-property backing fields too
    internal static FieldInfo[] SerializedFields(Type type)
    {
        FieldInfo[] r;
        lock (fieldCache)
        {
            if (fieldCache.TryGetValue(type, out r)) return r;
            var list = new List<FieldInfo>();
            for (Type ty = type; ty != null && ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component) && ty != typeof(object); ty = ty.BaseType)
                foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.Name.StartsWith("<")))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }
    }

    internal static bool IsSerializableClass(Type t)
    {
        return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
    }

    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (FieldInfo f in SerializedFields(src.GetType()))
            f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
    }

    static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
    {
        if (v == null) return null;
        Object o = v as Object;
        if (!(o is null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
        Type t = v.GetType();
        if (t.IsValueType || v is string || depth > 7) return v;
        Array a = v as Array;
        if (a != null)
        {
            Array n = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
            return n;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList n = (IList)Activator.CreateInstance(t);
            foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
            return n;
        }
        if (!IsSerializableClass(t)) return v;
        object c = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
        CopyFields(v, c, map, depth + 1);
        return c;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class ContextMenu : Attribute
{
    public ContextMenu(string itemName) { }
}
