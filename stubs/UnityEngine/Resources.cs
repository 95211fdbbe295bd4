// Stand-in for the Unity engine: Resources (files under <program>/Resources), TextAsset, and the plain-text view (.prefab) loader/binder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class TextAsset : Object
{
    readonly string _text;
    public TextAsset(string text) => _text = text;
    public string text => _text;
}

public static class Resources
{
    static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
    /// <summary>
    /// Only these four extensions are looked for, so text types such as .bytes or .csv, which Unity
    /// also loads as TextAsset, are never found.
    /// </summary>
    static readonly string[] exts = { ".prefab", ".json", ".xml", ".txt" };
    /// <summary>
    /// All resources come from one Resources folder beside the program, while Unity merges every
    /// Resources folder in the project.
    /// </summary>
    static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    public static Object Load(string path, Type type)
    {
        foreach (string e in exts)
        {
            string f = Path.Combine(Root, path + e);
            if (!File.Exists(f)) continue;
            Object o = LoadFile(f);
            if (type.IsInstanceOfType(o)) return o;
        }
        return null;
    }

    public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
    public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
    public static Object[] LoadAll(string path, Type type)
    {
        string dir = Path.Combine(Root, path);
        if (!Directory.Exists(dir)) return new Object[0];
        return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
            .Where(f => exts.Contains(Path.GetExtension(f))).Select(LoadFile).Where(type.IsInstanceOfType).ToArray();
    }

    static Object LoadFile(string file)
    {
        Object o;
        if (cache.TryGetValue(file, out o) && o) return o;
        string ext = Path.GetExtension(file), name = Path.GetFileNameWithoutExtension(file);
        // .prefab files are read in the plain-text view format below, not in Unity's YAML prefab
        // format.
        o = ext == ".prefab" ? Views.Parse(file) : new TextAsset(File.ReadAllText(file));
        o.name = name;
        return cache[file] = o;
    }

    internal static void ClearCache() => cache.Clear();
}

// views: "name : Comp Comp" object lines, 2-space indent per level, "field = value" lines setting the inspector values of the object above
internal static class Views
{
    static Dictionary<string, Type> types;

    internal static GameObject Parse(string file)
    {
        var stack = new List<GameObject>();
        GameObject root = null;
        int n = 0;
        GameObject.loadingAsset = true;
        try
        {
            foreach (string raw in File.ReadAllLines(file))
            {
                n++;
                string body = raw.TrimStart(' ');
                if (body.Trim().Length == 0 || body.StartsWith("#")) continue;
                int level = (raw.Length - body.Length) / 2;
                body = body.TrimEnd();
                int eq = (body + " ").IndexOf(" = "), colon = body.IndexOf(" : ");
                if (level > stack.Count || level == 0 && root != null || eq > 0 && (level == 0 || colon >= 0 && colon < eq))
                    throw new FormatException("bad indent or line");
                if (eq > 0)
                {
                    SetMember(stack[level - 1], body.Substring(0, eq).Trim(), eq + 3 <= body.Length ? body.Substring(eq + 3) : "");
                    continue;
                }
                var go = new GameObject(colon < 0 ? body : body.Substring(0, colon).Trim());
                if (level > 0) go.transform.Attach(stack[level - 1].transform);
                else root = go;
                stack.RemoveRange(level, stack.Count - level);
                stack.Add(go);
                if (colon >= 0)
                    foreach (string cn in body.Substring(colon + 3).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        go.AddComponent(FindType(cn) ?? throw new FormatException("unknown component " + cn));
            }
        }
        catch (Exception e)
        {
            throw new FormatException(file + ":" + n + ": " + e.Message, e);
        }
        finally { GameObject.loadingAsset = false; }
        return root;
    }

    static Type FindType(string name)
    {
        Type t;
        for (int pass = 0; pass < 2; pass++)
        {
            if (types != null && types.TryGetValue(name, out t)) return t;
            if (pass == 1 && types != null) break;
            types = new Dictionary<string, Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type x in all)
                    if (typeof(Component).IsAssignableFrom(x) && !x.IsGenericType && !types.ContainsKey(x.Name)) types[x.Name] = x;
            }
        }
        return null;
    }

    static void SetMember(GameObject go, string name, string value)
    {
        if (name == "active") { go.SetActiveRaw(bool.Parse(value.Trim())); return; }
        const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        IEnumerable<Component> comps = go.comps;
        int dot = name.IndexOf('.');
        if (dot > 0)
        {
            // "Type[i].field": the field of the i-th component of that type on the object
            string[] spec = name.Substring(0, dot).Split('[', ']');
            comps = go.comps.Where(c => c.GetType().Name == spec[0]).Skip(spec.Length > 1 ? int.Parse(spec[1]) : 0).Take(1);
            name = name.Substring(dot + 1);
        }
        foreach (Component c in comps)
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, bf);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
                PropertyInfo p = t.GetProperty(name, bf);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType)); return; }
            }
        throw new FormatException("no component of " + go.name + " has " + name);
    }

    static float[] Floats(string s) => s.Split(',').Select(x => float.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();

    /// <summary>
    /// Only strings, enums, primitives, Rect, AnimationCurve and arrays of these can be converted,
    /// so a view line cannot set a Vector3, Color or object reference, though Unity's serialized
    /// values can hold all of them.
    /// </summary>
    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s.Trim(), true);
        if (t.IsPrimitive) return System.Convert.ChangeType(s.Trim(), t, CultureInfo.InvariantCulture);
        if (t == typeof(Rect)) { float[] f = Floats(s); return new Rect(f[0], f[1], f[2], f[3]); }
        if (t == typeof(AnimationCurve)) return Curve(Floats(s));
        string[] parts = s.Trim().Length == 0 ? new string[0] : s.Split(',');
        if (t.IsArray)
        {
            Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
            for (int i = 0; i < parts.Length; i++) a.SetValue(Convert(parts[i], t.GetElementType()), i);
            return a;
        }
        throw new FormatException("cannot set a " + t.Name + " from text");
    }

    // "t,v,t,v..." pairs, straight lines between the keys
    static AnimationCurve Curve(float[] f)
    {
        var k = new Keyframe[f.Length / 2];
        for (int i = 0; i < k.Length; i++) k[i] = new Keyframe(f[2 * i], f[2 * i + 1]);
        for (int i = 0; i + 1 < k.Length; i++)
        {
            float s = (k[i + 1].value - k[i].value) / (k[i + 1].time - k[i].time);
            k[i].outTangent = s;
            k[i + 1].inTangent = s;
        }
        return new AnimationCurve(k);
    }

    // binds still-null serialized references of every script in the copy to named descendants
    internal static void Bind(GameObject root)
    {
        // Unity has no such name-based binding. After Instantiate there, a reference left
        // unassigned stays null, while here it is filled from a descendant named like the field.
        foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) BindFields(mb, mb.transform, 0);
    }

    static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

    static void BindFields(object o, Transform scope, int depth)
    {
        foreach (FieldInfo f in Object.SerializedFields(o.GetType()))
        {
            Type ft = f.FieldType;
            object v = f.GetValue(o);
            if (IsRef(ft))
            {
                if (!(v as Object)) f.SetValue(o, Lookup(scope, f.Name, ft));
            }
            else if (ft.IsArray && IsRef(ft.GetElementType()))
            {
                Transform node = Lookup(scope, f.Name, typeof(Transform)) as Transform;
                if ((v == null || ((Array)v).Length == 0) && node != null)
                {
                    Type et = ft.GetElementType();
                    Array a = Array.CreateInstance(et, node.childCount);
                    for (int i = 0; i < a.Length; i++) a.SetValue(As(node.GetChild(i), et), i);
                    f.SetValue(o, a);
                }
            }
            else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && (IsRef(ft.GetGenericArguments()[0]) || Object.IsSerializableClass(ft.GetGenericArguments()[0])))
            {
                // a List binds like an array; [Serializable] elements bind inside each child
                Transform node = Lookup(scope, f.Name, typeof(Transform)) as Transform;
                Type et = ft.GetGenericArguments()[0];
                if ((v == null || ((IList)v).Count == 0) && node != null)
                {
                    IList l = (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < node.childCount; i++)
                    {
                        object e = IsRef(et) ? As(node.GetChild(i), et) : Activator.CreateInstance(et, true);
                        if (!IsRef(et)) BindFields(e, node.GetChild(i), depth + 1);
                        l.Add(e);
                    }
                    f.SetValue(o, l);
                }
            }
            else if (ft == typeof(AnimationCurve))
            {
                if (v == null) f.SetValue(o, AnimationCurve.Linear(0f, 0f, 1f, 1f));
            }
            else if (Object.IsSerializableClass(ft) && depth < 5)
            {
                if (v == null) { v = Activator.CreateInstance(ft, true); f.SetValue(o, v); }
                Transform node = Lookup(scope, f.Name, typeof(Transform)) as Transform;
                if (node != null) BindFields(v, node, depth + 1);
            }
        }
    }

    static object As(Transform t, Type type)
    {
        return type == typeof(GameObject) ? t.gameObject : type == typeof(Transform) ? (object)t : t.gameObject.GetComponent(type);
    }

    // nearest descendant (breadth-first, scope itself excluded) with that name that has what the field needs
    static object Lookup(Transform scope, string name, Type type)
    {
        var queue = new Queue<Transform>(scope.children);
        while (queue.Count > 0)
        {
            Transform t = queue.Dequeue();
            if (t.name == name)
            {
                object r = As(t, type);
                if (r != null) return r;
            }
            foreach (Transform c in t.children) queue.Enqueue(c);
        }
        return null;
    }
}
