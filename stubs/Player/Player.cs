// Stands in for the Unity player: the executable that loads the first scene and runs the frames.
// Here it registers the scenes (built in code, see LoaderScene/MenuScene/GameScene/EditorScene/
// TestAngleScene), loads the first one, then reads commands one per line (wait, call, down, move,
// up, click, pause, resume, show, quit) standing in for time passing, taps and animation events, a
// finger, app switches and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static int Main(string[] args) => Run(args, Console.In, Console.Out);

    public static int Run(string[] args, TextReader input, TextWriter output)
    {
        args = args ?? new string[0];
        if (args.Length > 0 && args[0] == "--server")
            return RunServer(args, input, output);

        EngineLoop.Out = output;
        LoaderScene.Register();
        MenuScene.Register();
        GameScene.Register();
        EditorScene.Register();
        TestAngleScene.Register();

        // Unlike a built Unity player, which opens the first scene of its build list, this one
        // opens the scene named by the first argument, or Loader when none is given.
        EngineLoop.LoadScene(args.Length > 0 ? args[0] : "Loader");
        EngineLoop.Step();
        EngineLoop.Step();

        // Between commands this loop runs no frame of its own, whereas a Unity player keeps
        // running frames on the real clock; here time moves only through the commands that step
        // the engine, such as wait and move.
        string line;
        while ((line = input.ReadLine()) != null)
        {
            List<string> words = Split(line);
            if (words.Count == 0) continue;
            string command = words[0];
            if (command == "quit") break;
            switch (command)
            {
                case "wait":
                    float seconds;
                    if (words.Count == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        EngineLoop.Run(seconds);
                    else
                        output.WriteLine("error: usage: wait SECONDS");
                    break;
                case "call":
                    output.WriteLine(Call(words));
                    break;
                case "down":
                case "move":
                case "click":
                    Finger(command, words, output);
                    break;
                case "up":
                    Input.FingerUp();
                    break;
                case "pause":
                    EngineLoop.SendApplicationPause(true);
                    break;
                case "resume":
                    EngineLoop.SendApplicationPause(false);
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("error: unknown command: " + command);
                    break;
            }
            output.Flush();
        }

        EngineLoop.SendApplicationQuit();
        output.Flush();
        return 0;
    }

    // `--server PORT [folder]`: only the studio's web server, until standard input closes.
    static int RunServer(string[] args, TextReader input, TextWriter output)
    {
        int port;
        if (args.Length < 2 || !int.TryParse(args[1], out port))
        {
            output.WriteLine("error: usage: --server PORT [folder]");
            return 2;
        }
        StudioServer.Start(port, args.Length > 2 ? args[2] : null);
        output.WriteLine("server: listening on port " + port);
        output.Flush();
        while (input.ReadLine() != null) { }
        StudioServer.Stop();
        return 0;
    }

    // ---------------------------------------------------------------- the finger

    static Vector2 finger;

    // `down X Y` puts the finger on the screen at pixel (X, Y), 0 0 being the bottom left;
    // `move X Y [S]` moves it there, frame by frame over S simulated seconds; `click X Y` is a tap
    // (down, then up before the next frame).
    static void Finger(string command, List<string> words, TextWriter output)
    {
        CultureInfo inv = CultureInfo.InvariantCulture;
        float x, y, seconds = 0f;
        if (words.Count < 3 || words.Count > (command == "move" ? 4 : 3) ||
            !float.TryParse(words[1], NumberStyles.Float, inv, out x) || !float.TryParse(words[2], NumberStyles.Float, inv, out y) ||
            (words.Count == 4 && !float.TryParse(words[3], NumberStyles.Float, inv, out seconds)))
        {
            output.WriteLine("error: usage: " + (command == "move" ? "move X Y [SECONDS]" : command + " X Y"));
            return;
        }
        Vector2 from = finger;
        finger = new Vector2(x, y);
        if (command != "move")
        {
            Input.FingerDown(finger);
            if (command == "click") Input.FingerUp();
            return;
        }
        // With SECONDS left out or 0, the frame count is 0, so the finger jumps straight to (X, Y)
        // in one move and no frame runs, unlike a real finger, whose path spreads over real
        // frames.
        int frames = (int)Math.Round(seconds / EngineLoop.FrameTime);
        for (int i = 1; i <= frames; i++)
        {
            Input.FingerMove(from + (finger - from) * ((float)i / frames));
            EngineLoop.Step();
        }
        Input.FingerMove(finger);
    }

    // ---------------------------------------------------------------- call

    static string Call(List<string> words)
    {
        if (words.Count < 3) return "call: error: usage: call Type[#n] Method [args]";
        string typeName;
        int index;
        ParseTarget(words[1], out typeName, out index);
        string method = words[2];
        string label = "call " + typeName + "." + method + ": ";

        Component target = FindComponent(typeName, index);
        if (target == null) return label + "not found: no active " + words[1];

        List<string> args = words.Skip(3).ToList();
        MethodInfo[] candidates = target.GetType()
            .GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static) // static: helpers such as ManagerPurchase.BuyProduct
            .Where(m => m.Name == method && !m.IsGenericMethodDefinition && Fits(m, args.Count))
            .OrderBy(m => m.GetParameters().Length)
            .ToArray();
        if (candidates.Length == 0) return label + "not found: no public method " + method + " taking " + args.Count + " argument(s)";

        string parseError = null;
        foreach (MethodInfo m in candidates)
        {
            object[] values;
            string error;
            if (!TryParseArgs(m.GetParameters(), args, out values, out error))
            {
                parseError = parseError ?? error;
                continue;
            }
            try
            {
                object result = m.Invoke(target, values);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    MonoBehaviour behaviour = target as MonoBehaviour;
                    if (behaviour == null) return label + "returns a coroutine but is not on a MonoBehaviour";
                    behaviour.StartCoroutine(routine);
                }
                // A method that answers a value (a getter such as get_volume) prints it after "ok".
                if (result != null && routine == null)
                    return label + "ok " + OneLine(Convert.ToString(result, CultureInfo.InvariantCulture));
                return label + "ok";
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                return label + inner.GetType().Name + ": " + OneLine(inner.Message) + StackTop(inner);
            }
            catch (Exception e)
            {
                return label + e.GetType().Name + ": " + OneLine(e.Message);
            }
        }
        return label + parseError;
    }

    // The first frame of the stack trace that lies in the game, so a failure says where it happened.
    static string StackTop(Exception e)
    {
        if (e.StackTrace == null) return "";
        string first = e.StackTrace.Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0);
        return first == null ? "" : " (" + first + ")";
    }

    static bool Fits(MethodInfo m, int count)
    {
        ParameterInfo[] ps = m.GetParameters();
        int required = ps.Count(p => !p.IsOptional);
        return count >= required && count <= ps.Length;
    }

    static bool TryParseArgs(ParameterInfo[] ps, List<string> args, out object[] values, out string error)
    {
        values = new object[ps.Length];
        error = null;
        for (int i = 0; i < ps.Length; i++)
        {
            if (i >= args.Count)
            {
                values[i] = ps[i].DefaultValue;
                continue;
            }
            object value;
            if (!TryParseArg(ps[i].ParameterType, args[i], out value))
            {
                error = "cannot read '" + args[i] + "' as " + ps[i].ParameterType.Name;
                return false;
            }
            values[i] = value;
        }
        return true;
    }

    // A number, a bool, an enum member name, a string word, `Type#n` for a component (or its
    // GameObject), or `null` for an object.
    static bool TryParseArg(Type type, string word, out object value)
    {
        value = null;
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (!type.IsValueType && word == "null") return true;
        if (type == typeof(string)) { value = word; return true; }
        if (type == typeof(bool))
        {
            bool b;
            if (!bool.TryParse(word, out b)) return false;
            value = b;
            return true;
        }
        if (type.IsEnum)
        {
            string[] names = Enum.GetNames(type);
            string name = names.FirstOrDefault(n => n == word) ?? names.FirstOrDefault(n => string.Equals(n, word, StringComparison.OrdinalIgnoreCase));
            if (name != null) { value = Enum.Parse(type, name); return true; }
            long number;
            if (long.TryParse(word, NumberStyles.Integer, inv, out number)) { value = Enum.ToObject(type, number); return true; }
            return false;
        }
        if (type.IsPrimitive || type == typeof(decimal))
        {
            try { value = Convert.ChangeType(double.Parse(word, NumberStyles.Float, inv), type, inv); }
            catch (Exception) { return false; }
            // An integer parameter takes only a whole number.
            if ((type != typeof(float) && type != typeof(double) && type != typeof(decimal)) &&
                double.Parse(word, NumberStyles.Float, inv) % 1 != 0) return false;
            return true;
        }
        if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
        {
            string typeName;
            int index;
            ParseTarget(word, out typeName, out index);
            Component c = FindComponent(typeName, index);
            if (c == null) return false;
            if (type == typeof(GameObject)) { value = c.gameObject; return true; }
            if (!type.IsInstanceOfType(c)) return false;
            value = c;
            return true;
        }
        return false;
    }

    static void ParseTarget(string word, out string typeName, out int index)
    {
        int hash = word.IndexOf('#');
        index = 0;
        if (hash < 0) { typeName = word; return; }
        typeName = word.Substring(0, hash);
        if (!int.TryParse(word.Substring(hash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out index)) index = -1;
    }

    // The n-th component (hierarchy order) whose type is named typeName, on an object active in the
    // hierarchy.
    static Component FindComponent(string typeName, int index)
    {
        if (index < 0) return null;
        int seen = 0;
        foreach (GameObject go in EngineLoop.AllObjects.ToList())
        {
            if (go == null || !go.activeInHierarchy) continue;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c == null || c.GetType().Name != typeName) continue;
                if (seen == index) return c;
                seen++;
            }
        }
        return null;
    }

    // ---------------------------------------------------------------- show

    static void Show(TextWriter output)
    {
        foreach (GameObject go in EngineLoop.AllObjects.ToList())
        {
            if (go == null || !go.activeInHierarchy) continue;
            StringBuilder line = new StringBuilder(PathOf(go.transform));
            Text text = go.GetComponent<Text>();
            if (text != null) line.Append(" \"").Append(OneLine(text.text)).Append('"');
            output.WriteLine(line.ToString());
        }
    }

    static string PathOf(Transform t)
    {
        string path = "";
        for (; t != null; t = t.parent) path = "/" + t.name + path;
        return path;
    }

    static string OneLine(string s)
    {
        return (s ?? "").Replace("\r", "").Replace("\n", "\\n");
    }

    // Words separated by blanks; a double-quoted word may hold blanks.
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char ch in line.Trim())
        {
            if (quoted)
            {
                if (ch == '"') { quoted = false; continue; }
                word.Append(ch);
            }
            else if (ch == '"')
            {
                quoted = true;
                word = word ?? new StringBuilder();
            }
            else if (char.IsWhiteSpace(ch))
            {
                if (word != null) { words.Add(word.ToString()); word = null; }
            }
            else
            {
                word = word ?? new StringBuilder();
                word.Append(ch);
            }
        }
        if (word != null) words.Add(word.ToString());
        return words;
    }
}
