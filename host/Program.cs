// The start: plays Unity's part. Builds the first scene from the scene table, then reads commands,
// one a line, from standard input, echoes each and runs it (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The scene to start with is the first command-line argument when one is given, otherwise
    /// "StartScene". The loop then ends on whichever comes first: Engine.QuitRequested turning
    /// true, the end of standard input, or a "quit" line.
    /// </summary>
    public static void Main(string[] args)
    {
        // The culture is set to invariant both for new threads and for this one. That way
        // int.Parse in Run and the "0.00" fill format in Describe behave the same on every
        // machine. For example, "0.25" never turns into "0,25".
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The scene and prefab builders must be registered before the first LoadScene call looks
        // the scene up by name.
        SceneTable.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(args.Length > 0 ? args[0] : "StartScene");
        // Flush is called once after the first load and again after every command, including
        // failed ones. This keeps each command's output grouped after its echoed line.
        Engine.Flush();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' are skipped before the echo, so script
            // comments never show in the output.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Each command is echoed before it runs, so anything it prints appears under its "> "
            // line.
            Console.WriteLine("> " + line);
            // "quit" leaves the loop at once, without a final Flush.
            if (line == "quit") break;
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Errors such as a missing argument word (IndexOutOfRangeException) or a bad
                // number (FormatException) land here and print as one "host:" line. A
                // TargetInvocationException is unwrapped one level, so the message shows the
                // exception actually thrown.
                Console.WriteLine("host: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
            Engine.Flush();
        }
    }

    static void Run(string line)
    {
        // The verb is w[0]. Extra spaces between words are dropped, because empty entries are
        // removed.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the verb, with its inner spaces kept. This lets "scene Select
        // Play Mode" load a scene whose name has spaces.
        string rest = line.Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "click": Click(w[1], w.Skip(2).ToArray()); break;
            // The text is rebuilt from the remaining words joined by single spaces, so runs of
            // spaces inside the typed text collapse to one.
            case "type": TypeText(w[1], string.Join(" ", w.Skip(2))); break;
            case "press": InputFeed.Press(F(w[1]), F(w[2])); break;
            case "drag": InputFeed.Drag(F(w[1]), F(w[2])); break;
            case "release": InputFeed.Release(F(w[1]), F(w[2])); break;
            case "key": InputFeed.Key(w[1]); break;
            case "hit": Hit(w[1], w[2]); break;
            case "frames": Engine.Frames(int.Parse(w[1])); break;
            case "wait": Engine.Wait(F(w[1])); break;
            case "show": Show(); break;
            // The scene name comes from rest rather than w[1], so the whole multi-word name is
            // used.
            case "scene": UnityEngine.SceneManagement.SceneManager.LoadScene(rest); break;
            default: Console.WriteLine("host: unknown command " + w[0]); break;
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// What a Unity button does: the public method on the active component of that type
    /// (`Type#n.method`: the n-th active one, from 0, in scene order).
    static void Click(string target, string[] args)
    {
        // The split is on the last dot, so the method is whatever follows the final '.'. For
        // example, "ItemPanelButton#1.onClick" gives type "ItemPanelButton#1" and method
        // "onClick", and the "#1" is then cut off below as index 1.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
        int index = 0;
        if (typeName.Contains('#'))
        {
            index = int.Parse(typeName.Substring(typeName.IndexOf('#') + 1));
            typeName = typeName.Substring(0, typeName.IndexOf('#'));
        }
        // Each loaded assembly is asked for the type by name, and the first one that has it wins.
        // A missing type raises an ArgumentException, which Main prints.
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no type " + typeName);
        // Only the method name and the number of words after the target are matched, with no check
        // of parameter types. Static and instance public methods are both candidates.
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no public method " + target + " with " + args.Length + " arguments");
        object instance = null;
        // A static method is invoked with a null instance, so no active object of the type is
        // needed and any "#n" index is ignored.
        if (!m.IsStatic)
        {
            // Components that are not Behaviours always count as active here. Behaviours count
            // only when isActiveAndEnabled, so "#1" skips just one active, enabled match.
            instance = UnityEngine.Object.FindObjectsOfType(type).OfType<Component>()
                .Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).Skip(index).FirstOrDefault()
                ?? throw new ArgumentException("no active " + typeName + (index > 0 ? " #" + index : ""));
        }
        // Each argument word is converted to the type of the parameter in the same position. A
        // failed conversion throws before the method runs.
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        try
        {
            m.Invoke(instance, values);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the invoked method is reported through Debug.LogException
            // rather than rethrown, so Main does not print it as a "host:" error.
            Debug.LogException(e.InnerException);
        }
    }

    static object Convert(string s, Type t)
    {
        // Enum names are matched ignoring case, so "left" and "Left" are the same.
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(string)) return s;
        if (typeof(UnityEngine.Object).IsAssignableFrom(t))
        {
            // For Unity object parameters the word is a GameObject.Find path. A GameObject
            // parameter gets the object itself, any other Unity type gets that component, and null
            // is passed when nothing is found.
            GameObject go = GameObject.Find(s);
            return t == typeof(GameObject) ? go : (object)go?.GetComponent(t);
        }
        // Other types such as int and float go through ChangeType with the invariant culture, so
        // "0.5" becomes 0.5f.
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static void TypeText(string path, string text)
    {
        InputField field = GameObject.Find(path)?.GetComponent<InputField>() ?? throw new ArgumentException("no InputField at " + path);
        // The text is set first and onEndEdit is then raised with the same string, as if the
        // player had typed it and finished editing.
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    /// A contact between two objects, as Unity's physics would deliver it to both.
    static void Hit(string a, string b)
    {
        // GameObject.Find returns only active objects, which is why the error says "no active".
        GameObject ga = GameObject.Find(a) ?? throw new ArgumentException("no active " + a);
        GameObject gb = GameObject.Find(b) ?? throw new ArgumentException("no active " + b);
        Contacts.Deliver(ga, gb);
    }

    static void Show()
    {
        // The whole tree is built in one buffer and written with a single Write call.
        var sb = new StringBuilder();
        foreach (GameObject root in Engine.Roots()) Describe(root, 0, sb);
        Console.Write(sb.ToString());
    }

    static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        // An object that is not active in the hierarchy is left out along with all of its
        // children, since none of them is active in the hierarchy either.
        if (!go.activeInHierarchy) return;
        // Each depth level indents by two spaces.
        sb.Append(' ', depth * 2).Append(go.name);
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                // Each component matches at most one case. A disabled Text, or any other component
                // type, adds nothing.
                case Text t when t.enabled: sb.Append(" \"").Append(t.text).Append('"'); break;
                case InputField f: sb.Append(" [input \"").Append(f.text).Append("\"]"); break;
                // An image is shown only when it is partly filled. For example, fillAmount 0.25
                // prints " [fill 0.25]", while a full image at 1 prints nothing.
                case Image i when i.enabled && i.fillAmount < 1f: sb.Append(" [fill ").Append(i.fillAmount.ToString("0.00")).Append(']'); break;
                case Button btn: sb.Append(btn.interactable ? " [button]" : " [button off]"); break;
            }
        }
        sb.Append('\n');
        // Children are visited in transform order, so the output follows the hierarchy from the
        // top down.
        foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, sb);
    }
}
