/*
 * Drives the game without a player: it creates the first scene's Start object and steps frames
 * through Host. It then reads one command per line from standard input, echoes it, runs it and
 * prints the open panels. Commands open panels, call static or instance methods found by
 * reflection, tap buttons or component methods, press keys or wait frames. Every command runs
 * inside Run, so an exception prints a short error and the loop carries on. Text arguments are
 * converted by TryConvert, and Invoke picks the first overload whose arguments all convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The host's part: starts the first scene's "Start" object, runs frames and reads commands, one a line.
public static class Program
{
    /// <summary>
    /// FlattenHierarchy lets static members declared on a base type be found through a derived
    /// type.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

    public static void Main()
    {
        // UTF-8 output keeps non-ASCII label text readable when the state is printed.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Run(() => new GameObject("Start").AddComponent<StartSceneCtrl>());
        // One frame runs so the new Start object has had its first frame before the first state is
        // printed.
        Host.RunFrames(1);
        PrintState();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Run(() => Execute(line));
            PrintState();
        }
    }

    static void Run(Action action)
    {
        try { action(); }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Reflection wraps thrown errors in TargetInvocationException, so the loop above
            // unwraps them to report the real type and message.
            Console.WriteLine("  error: " + e.GetType().Name + ": " + e.Message);
            // Only the first stack line is printed, which names where the error was thrown.
            string where = e.StackTrace?.Split('\n').FirstOrDefault();
            if (where != null) Console.WriteLine("   " + where.Trim());
        }
    }

    static void Execute(string line)
    {
        // words[0] is the command, words[1] its target and the rest are args; for example "open X
        // 5" shows panel X at depth 5.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string[] args = words.Skip(2).ToArray();
        switch (words[0])
        {
            case "open":
                // The depth defaults to 0 when none is given.
                UIManager.instance.ShowPanel(words[1], args.Length > 0 ? int.Parse(args[0]) : 0);
                break;
            case "call":
                Call(words[1], args);
                break;
            case "tap":
                Tap(words[1], args);
                break;
            case "key":
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "wait":
                // wait returns before the shared single frame below, so "wait 3" runs exactly 3
                // frames.
                Host.RunFrames(int.Parse(words[1]));
                return;
            default:
                Console.WriteLine("  unknown command: " + words[0] + " (open, call, tap, key, wait)");
                return;
        }
        // Every other command gets one frame after it runs, before the state is printed.
        Host.RunFrames(1);
    }

    // call <Type>.<member>...<Method> [args]: static and instance members walked from the type to the method.
    static void Call(string path, string[] args)
    {
        // For example "call UIManager.instance.HidePanel X" reads the static instance field, then
        // calls HidePanel on its value with X.
        string[] parts = path.Split('.');
        Type type = FindType(parts[0]);
        // A null target makes the first member read a static one.
        object target = null;
        for (int i = 1; i < parts.Length - 1; i++)
        {
            MemberInfo member = type.GetMember(parts[i], All).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo)
                ?? throw new Exception(type.Name + " has no member " + parts[i]);
            target = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
            if (target == null) throw new Exception(parts[i] + " is null");
            // The runtime type of each value is used, so members declared on a subclass are found.
            type = target.GetType();
        }
        // With no middle parts the target stays null, so only static methods match.
        Invoke(type, target, parts[parts.Length - 1], args, null);
    }

    // tap <Panel>[/<child path>] [<Method> [args]]: a method on a component of that object, or its button's onClick.
    static void Tap(string path, string[] args)
    {
        int slash = path.IndexOf('/');
        // The part before the first slash names the panel; for example "P/Grid/Buy" looks up panel
        // P and then finds Grid/Buy under it.
        GameObject panel = UIManager.instance.GetPanel(slash < 0 ? path : path.Substring(0, slash));
        if (panel == null) throw new Exception("panel " + path + " is not open");
        GameObject go = slash < 0 ? panel : panel.transform.Find(path.Substring(slash + 1))?.gameObject;
        if (go == null) throw new Exception("no object " + path);
        // Without a method name the object must carry a UIButton, and OnClick is sent to every
        // component on it.
        if (args.Length == 0)
        {
            if (go.GetComponent<UIButton>() == null) throw new Exception(path + " has no button");
            go.SendMessage("OnClick");
            return;
        }
        // Components are checked in order, and the first that declares a method of that name
        // handles the call; the panel becomes the root for object arguments.
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            if (c.GetType().GetMethods(All).Any(m => m.Name == args[0]))
            {
                Invoke(c.GetType(), c, args[0], args.Skip(1).ToArray(), panel);
                return;
            }
        }
        throw new Exception("no method " + args[0] + " on " + path);
    }

    static void Invoke(Type type, object target, string name, string[] args, GameObject panel)
    {
        // Only methods whose static-ness matches the target are tried, so a null target allows
        // static ones only.
        foreach (MethodInfo m in type.GetMethods(All).Where(m => m.Name == name && m.IsStatic == (target == null)))
        {
            ParameterInfo[] ps = m.GetParameters();
            // Overloads that cannot take this many args are skipped; for example (string, int = 0)
            // accepts one or two.
            if (args.Length > ps.Length || args.Length < ps.Count(p => !p.HasDefaultValue)) continue;
            object[] values = new object[ps.Length];
            bool ok = true;
            for (int i = 0; i < ps.Length && ok; i++)
            {
                // Missing trailing args take their declared defaults.
                if (i >= args.Length) values[i] = ps[i].DefaultValue;
                else ok = TryConvert(args[i], ps[i].ParameterType, panel, out values[i]);
            }
            // A failed conversion moves on to the next overload instead of throwing.
            if (!ok) continue;
            object result = m.Invoke(target, values);
            // Void methods print nothing; all others print their result through Show.
            if (m.ReturnType != typeof(void)) Console.WriteLine("  = " + Show(result));
            return;
        }
        // This is reached when no overload fits, including when no method of that name exists.
        throw new Exception("no method " + name + " on " + type.Name + " taking " + string.Join(" ", args));
    }

    static bool TryConvert(string text, Type type, GameObject panel, out object value)
    {
        value = null;
        // The word null fits any reference type but no value type.
        if (text == "null") return !type.IsValueType;
        // Enums parse case-insensitively, and plain types go through Convert.ChangeType with the
        // invariant culture, so 1.5 reads the same in every locale.
        try
        {
            if (type.IsEnum) value = Enum.Parse(type, text, true);
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // Inside a tap, names are paths under the panel; otherwise the whole scene is
                // searched by name.
                GameObject go = panel != null ? panel.transform.Find(text)?.gameObject : GameObject.Find(text);
                if (go == null) return false;
                // GameObject and its base types get the object itself, Transform gets its
                // transform, and any other type gets a component, which may be null.
                value = type.IsAssignableFrom(typeof(GameObject)) ? go : type == typeof(Transform) ? go.transform : (object)go.GetComponent(type);
            }
            else value = Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception) { return false; }
    }

    static Type FindType(string name)
    {
        // Only the assembly holding StartSceneCtrl is searched, and the first type whose short or
        // full name matches is used.
        foreach (Assembly a in new[] { typeof(StartSceneCtrl).Assembly })
            foreach (Type t in a.GetTypes())
                if (t.Name == name || t.FullName == name) return t;
        throw new Exception("no type " + name);
    }

    static string Show(object o)
    {
        // Strings are left out because they are enumerable; collections print nested, so a list of
        // 1 and 2 prints as [1, 2].
        if (o is System.Collections.IEnumerable e && !(o is string))
            return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
        return o == null ? "null" : o.ToString();
    }

    // The open panels under the UI root, with the text of their active labels and sprites; alerts first.
    static string lastAlert = "";

    static void PrintState()
    {
        // Without a UIRoot nothing is printed.
        GameObject root = GameObject.Find("UIRoot");
        if (root == null) return;
        var panels = new List<Transform>();
        // Only direct children of the root with activeSelf count as open panels.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Transform p = root.transform.GetChild(i);
            if (p.gameObject.activeSelf) panels.Add(p);
        }
        // an alert is printed once while it stays up
        string alert = string.Join(" ", panels.Where(p => p.name == "AlertTip").SelectMany(p => p.GetComponentsInChildren<UILabel>()).Select(l => l.text));
        if (alert.Length > 0 && alert != lastAlert) Console.WriteLine("  alert: " + alert);
        // An empty string is stored while no alert is up, so the same text prints again the next
        // time it appears.
        lastAlert = alert;
        foreach (Transform p in panels.Where(p => p.name != "AlertTip"))
        {
            Console.WriteLine("  [" + p.name + "]");
            // GetComponentsInChildren skips inactive objects, so hidden widgets are not listed.
            foreach (UIWidget w in p.GetComponentsInChildren<UIWidget>())
            {
                string text = w is UILabel l ? l.text : w is UISprite s ? "(" + s.spriteName + ")" : null;
                // Labels print their text and sprites their name in parentheses; empty ones,
                // including sprites with no name, are skipped.
                if (!string.IsNullOrEmpty(text) && text != "()") Console.WriteLine("    " + PathOf(w.transform, p) + ": " + text);
            }
        }
    }

    static string PathOf(Transform t, Transform top)
    {
        string path = t.name;
        // Builds the path below top; for example a label under Panel/Grid prints as Grid/Label.
        while (t.parent != null && t.parent != top) { t = t.parent; path = t.name + "/" + path; }
        // Only a widget on the panel object itself ends at top, and it prints as a dot.
        return t == top ? "." : path;
    }
}
