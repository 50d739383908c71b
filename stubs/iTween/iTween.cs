// Stand-in for iTween (global namespace), the variant this game uses: "onupdate"/"onComplete" take
// delegates (Action<float>, Action<object>, Action ...), or a method name that is then called on the
// target GameObject's components. Hash, ValueTo, MoveTo, ScaleTo and Stop run over the engine's
// simulated time (EngineLoop.FrameTick with Time.deltaTime); a tween on a destroyed object stops,
// one on an inactive object waits. Keys are case-insensitive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This is a plain object kept in a static list and driven by EngineLoop.FrameTick. iTween itself
/// is a MonoBehaviour added to the target GameObject.
/// </summary>
public class iTween
{
    /// <summary>
    /// Only these six of iTween's ease types exist here. A string naming any other type falls back
    /// to easeOutExpo through ParseEnum.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInExpo,
        easeOutExpo,
        easeOutBack,
        easeInBounce,
        easeOutBounce
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private enum Kind
    {
        Value,
        Move,
        Scale
    }

    private static readonly List<iTween> _tweens = new List<iTween>();
    private static bool _hooked;

    private GameObject _go;
    private Kind _kind;
    private Hashtable _args;
    private float _time = 1f;
    private float _delay;
    private EaseType _ease = EaseType.easeOutExpo;
    private LoopType _loop = LoopType.none;
    private bool _isLocal;
    private object _onUpdate;
    private object _onComplete;

    private int _createdFrame;
    private bool _running;
    private bool _stopped;
    private bool _reverse;
    private float _waited;
    private float _runningTime;

    // value tween ends (float, Vector2, Vector3 or Color) and transform tween ends
    private object _from;
    private object _to;
    private Vector3 _startVec;
    private Vector3 _endVec;

    private iTween() { }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd number of arguments throws here, whereas iTween itself logs an error and returns
        // null.
        if (args.Length % 2 != 0)
            throw new ArgumentException("iTween.Hash needs key/value pairs");
        for (int i = 0; i < args.Length - 1; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, args);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    /// <summary>Stops every tween on this GameObject (not its children) without calling onComplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in _tweens.ToArray())
        {
            if (ReferenceEquals(t._go, target))
                t.Dispose();
        }
    }

    // ------------------------------------------------------------------

    private static void Launch(GameObject target, Kind kind, Hashtable raw)
    {
        if (target == null)
            return;
        Hashtable args = new Hashtable();
        if (raw != null)
        {
            foreach (DictionaryEntry e in raw)
                args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }

        iTween t = new iTween();
        t._go = target;
        t._kind = kind;
        t._args = args;
        t._createdFrame = Time.frameCount;
        // Only time sets the duration. iTween's speed key, and keys such as path, ignoretimescale
        // or oncompleteparams, are never read here.
        if (args.ContainsKey("time"))
            t._time = ToFloat(args["time"]);
        if (args.ContainsKey("delay"))
            t._delay = ToFloat(args["delay"]);
        if (args.ContainsKey("easetype"))
            t._ease = ParseEnum(args["easetype"], EaseType.easeOutExpo);
        if (args.ContainsKey("looptype"))
            t._loop = ParseEnum(args["looptype"], LoopType.none);
        if (args.ContainsKey("islocal"))
            t._isLocal = Convert.ToBoolean(args["islocal"]);
        t._onUpdate = args["onupdate"];
        // Each callback is held as given, either a delegate or a method name. There is no
        // oncompletetarget or onupdatetarget, so a name is always called on the tweened object
        // itself.
        t._onComplete = args["oncomplete"];
        if (kind == Kind.Value)
        {
            t._from = args["from"];
            t._to = args["to"];
        }

        if (!_hooked)
        {
            _hooked = true;
            EngineLoop.FrameTick += Tick;
        }
        _tweens.Add(t);
    }

    private static float ToFloat(object o)
    {
        return o == null ? 0f : Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static T ParseEnum<T>(object o, T fallback) where T : struct
    {
        if (o is T)
            return (T)o;
        T v;
        if (o != null && Enum.TryParse(o.ToString(), true, out v))
            return v;
        return fallback;
    }

    private void Dispose()
    {
        _stopped = true;
        _tweens.Remove(this);
    }

    private static void Tick()
    {
        // Tweens advance by scaled frame time only, so a timeScale of 0 freezes every tween.
        // iTween can instead follow unscaled time when ignoretimescale is set.
        float dt = Time.deltaTime;
        foreach (iTween t in _tweens.ToArray())
        {
            if (t._stopped)
                continue;
            if (t._go == null)
            {
                t.Dispose();
                continue;
            }
            if (!t._go.activeInHierarchy || t._createdFrame >= Time.frameCount)
                continue; // waits while inactive; starts on the frame after it was made
            try
            {
                t.Step(dt);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("iTween: " + ex);
            }
        }
    }

    private void Step(float dt)
    {
        if (!_running)
        {
            _waited += dt;
            if (_waited < _delay - 1e-5f)
                return;
            Begin();
            if (_stopped)
                return;
            _running = true;
            _runningTime = Math.Max(0f, _waited - _delay);
        }
        else
        {
            _runningTime += dt;
        }

        bool end = _time <= 0f || _runningTime >= _time - 1e-5f;
        float p = end ? 1f : _runningTime / _time;
        Apply(_reverse ? 1f - p : p);
        if (_stopped)
            return;
        if (!end)
            return;

        if (_loop == LoopType.none)
        {
            Dispose();
            // onComplete gets no argument here, so an Action<object> receives null, whereas iTween
            // would pass the oncompleteparams value.
            Call(_onComplete, false, null);
        }
        else
        {
            // Loops run until stopped and never complete.
            _runningTime = 0f;
            if (_loop == LoopType.pingPong)
                _reverse = !_reverse;
        }
    }

    /// <summary>Captures the start values when the tween starts running (after its delay).</summary>
    private void Begin()
    {
        Transform tr = _go.transform;
        if (_kind != Kind.Move && _kind != Kind.Scale)
            return;
        string target = _kind == Kind.Move ? "position" : "scale";
        _startVec = _kind == Kind.Scale ? tr.localScale : _isLocal ? tr.localPosition : tr.position;
        _endVec = _args.ContainsKey(target) ? ToVector3(_args[target]) : _startVec;
        if (_args.ContainsKey("x"))
            _endVec.x = ToFloat(_args["x"]);
        if (_args.ContainsKey("y"))
            _endVec.y = ToFloat(_args["y"]);
        if (_args.ContainsKey("z"))
            _endVec.z = ToFloat(_args["z"]);
        StopOthersOfKind();
    }

    /// <summary>A new move (or scale) replaces one already running on the same object.</summary>
    private void StopOthersOfKind()
    {
        foreach (iTween t in _tweens.ToArray())
        {
            if (t != this && t._running && !t._stopped && t._kind == _kind && ReferenceEquals(t._go, _go))
                t.Dispose();
        }
    }

    private static Vector3 ToVector3(object o)
    {
        if (o is Vector3)
            return (Vector3)o;
        if (o is Vector2)
            return (Vector2)o;
        if (o is Transform)
            return ((Transform)o).position;
        return Vector3.zero;
    }

    private void Apply(float p)
    {
        float e = Evaluate(_ease, p);
        if (_kind == Kind.Value)
        {
            object value = Interpolate(_from, _to, e);
            Call(_onUpdate, true, value);
            return;
        }
        Vector3 v = new Vector3(
            _startVec.x + (_endVec.x - _startVec.x) * e,
            _startVec.y + (_endVec.y - _startVec.y) * e,
            _startVec.z + (_endVec.z - _startVec.z) * e);
        Transform tr = _go.transform;
        if (_kind == Kind.Move)
        {
            if (_isLocal)
                tr.localPosition = v;
            else
                tr.position = v;
        }
        else
        {
            tr.localScale = v;
        }
        if (_onUpdate != null)
            Call(_onUpdate, false, null);
    }

    /// <summary>
    /// Only Vector3, Vector2, Color and float ends are blended. A Rect end, which iTween's ValueTo
    /// also accepts, falls through to the float conversion below.
    /// </summary>
    private static object Interpolate(object from, object to, float e)
    {
        if (from is Vector3 || to is Vector3)
        {
            Vector3 a = ToVector3(from), b = ToVector3(to);
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }
        if (from is Vector2 || to is Vector2)
        {
            Vector2 a = from is Vector2 ? (Vector2)from : Vector2.zero;
            Vector2 b = to is Vector2 ? (Vector2)to : Vector2.zero;
            return new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e);
        }
        if (from is Color || to is Color)
        {
            Color a = from is Color ? (Color)from : new Color(0f, 0f, 0f, 0f);
            Color b = to is Color ? (Color)to : new Color(0f, 0f, 0f, 0f);
            return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
        }
        float fa = ToFloat(from), fb = ToFloat(to);
        return fa + (fb - fa) * e;
    }

    private void Call(object callback, bool hasArg, object arg)
    {
        if (callback == null)
            return;
        if (callback is Action)
        {
            ((Action)callback)();
            return;
        }
        if (hasArg && arg is float)
        {
            Action<float> af = callback as Action<float>;
            if (af != null)
            {
                af((float)arg);
                return;
            }
        }
        Action<object> ao = callback as Action<object>;
        if (ao != null)
        {
            ao(arg);
            return;
        }
        Delegate d = callback as Delegate;
        if (d != null)
        {
            ParameterInfo[] ps = d.Method.GetParameters();
            if (ps.Length == 0)
                d.DynamicInvoke();
            else
                d.DynamicInvoke(ConvertArg(arg, ps[0].ParameterType));
            return;
        }
        string name = callback as string;
        if (name != null)
            CallByName(_go, name, hasArg, arg);
    }

    private static object ConvertArg(object arg, Type type)
    {
        if (arg == null || type.IsInstanceOfType(arg))
            return arg;
        if (arg is float && (type == typeof(int) || type == typeof(double)))
            return Convert.ChangeType(arg, type);
        return arg;
    }

    /// <summary>Calls the named method on the GameObject's components, as Unity's SendMessage would.</summary>
    private static void CallByName(GameObject go, string method, bool hasArg, object arg)
    {
        foreach (object component in ComponentsOf(go))
        {
            if (component == null)
                continue;
            foreach (MethodInfo m in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != method)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    m.Invoke(component, null);
                    break;
                }
                if (ps.Length == 1 && hasArg)
                {
                    m.Invoke(component, new object[] { ConvertArg(arg, ps[0].ParameterType) });
                    break;
                }
            }
        }
    }

    private static IEnumerable<object> ComponentsOf(GameObject go)
    {
        return go.GetComponents<Component>();
    }

    private static float Evaluate(EaseType ease, float v)
    {
        if (v <= 0f)
            return 0f;
        if (v >= 1f)
            return 1f;
        switch (ease)
        {
            case EaseType.linear:
                return v;
            case EaseType.easeInExpo:
                return (float)Math.Pow(2.0, 10.0 * (v - 1.0));
            case EaseType.easeOutExpo:
                return 1f - (float)Math.Pow(2.0, -10.0 * v);
            case EaseType.easeOutBack:
            {
                const float s = 1.70158f;
                v -= 1f;
                return v * v * ((s + 1f) * v + s) + 1f;
            }
            case EaseType.easeInBounce:
                return 1f - BounceOut(1f - v);
            case EaseType.easeOutBounce:
                return BounceOut(v);
        }
        return v;
    }

    private static float BounceOut(float v)
    {
        if (v < 1f / 2.75f)
            return 7.5625f * v * v;
        if (v < 2f / 2.75f)
        {
            v -= 1.5f / 2.75f;
            return 7.5625f * v * v + .75f;
        }
        if (v < 2.5f / 2.75f)
        {
            v -= 2.25f / 2.75f;
            return 7.5625f * v * v + .9375f;
        }
        v -= 2.625f / 2.75f;
        return 7.5625f * v * v + .984375f;
    }
}
