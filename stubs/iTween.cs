// Stand-in for the studio's modified iTween (a tween library for Unity), written from the game's calls.
// A small working tween engine: each tween is an iTween component added to the tweened GameObject and
// driven by the frame driver through its Update, so a tween on an inactive object does not run.
// Hash takes the studio's PARAM_LIST keys as well as the string keys. Move/Scale/Rotate/Color/Value/
// Shake tweens with time, delay, easing, loop type, local or world, ignore time scale, and the
// onstart/onupdate/oncomplete calls (a method name called on the target's scripts, or a delegate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutQuad,
        easeInOutQuad,
        easeOutCubic,
        easeOutQuart,
        easeOutExpo,
        easeInOutSine,
        easeInBack,
        easeOutBack,
        easeOutBounce,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    /// <summary>The studio's Hash keys; each stands for one string key (see KEY_NAMES).</summary>
    public enum PARAM_LIST
    {
        TIME,
        EASE_TYPE,
        X,
        Y,
        Z,
        IS_LOCAL,
        COLOR,
        IGNORE_TIME_SCLAE,
        DELAY,
        CALL_END_METHOD,
        CALL_END_METHOD_TARGET,
        CALL_UPDATE_METHOD,
        TARGET_UPDATE_METHOD,
        LOOP_TYPE,
        FROM,
        TO,
        POSITION,
    }

    // The string key of each PARAM_LIST value, in the enum's order.
    private static readonly string[] KEY_NAMES =
    {
        "time", "easetype", "x", "y", "z", "islocal", "color", "ignoretimescale", "delay",
        "oncomplete", "oncompletetarget", "onupdate", "onupdatetarget", "looptype", "from", "to", "position",
    };

    private const float DEFAULT_TIME = 1f;
    private const EaseType DEFAULT_EASE = EaseType.easeOutExpo;

    // Every live tween, for Stop and Count.
    private static readonly List<iTween> tweens = new List<iTween>();

    // What this tween does.
    private string type;
    private string method;
    private Hashtable args;
    private float time;
    private float delay;
    private EaseType easeType;
    private LoopType loopType;
    private bool isLocal;
    private bool useRealTime;

    // Progress.
    private bool begun;       // start values captured
    private bool waiting;     // counting down the delay
    private float delayLeft;
    private float elapsed;
    private bool reverse;     // pingPong leg going back
    private bool disposed;

    // Values: vectors for move/scale/rotate/shake and Vector ValueTo, colours for ColorTo and Color ValueTo.
    private Vector3 fromV;
    private Vector3 toV;
    private Color fromC;
    private Color toC;
    private int valueKind;    // ValueTo: 0 float, 1 Vector2, 2 Vector3, 3 Color
    private readonly List<ColorTarget> colorTargets = new List<ColorTarget>();

    // ---- Hash ----

    /// <summary>Builds the argument table from key/value pairs; PARAM_LIST keys become their string keys.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args == null)
        {
            return table;
        }
        // Published iTween's Hash logs an error and returns null for an odd count. This one logs
        // the error and still returns the table of the complete pairs, so Hash("time", 1f,
        // "delay") gives only time = 1.
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: an odd number of arguments; the last key has no value.");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string key = KeyName(args[i]);
            if (key != null)
            {
                table[key] = args[i + 1];
            }
        }
        return table;
    }

    private static string KeyName(object key)
    {
        if (key is PARAM_LIST p)
        {
            return KEY_NAMES[(int)p];
        }
        if (key is string s)
        {
            return s.ToLowerInvariant();
        }
        Debug.LogError("iTween.Hash: a key is neither a string nor a PARAM_LIST: " + key);
        return null;
    }

    // ---- Tweens ----

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    /// <summary>
    /// Published iTween's MoveFrom and ScaleFrom put the object at the from value as soon as they
    /// are called. Here both ends are taken in CaptureValues once the delay runs out, so during a
    /// delay the object stays where it was.
    /// </summary>
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
    /// <summary>
    /// Published iTween's ValueTo logs an error and starts nothing unless onupdate, from and to are
    /// all given. Here it launches anyway, and a missing from or to tweens as 0 through ToFloat.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shake", "rotation"); }

    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        // Keys are normalised again in case a table was filled by hand.
        Hashtable table = new Hashtable();
        if (args != null)
        {
            foreach (DictionaryEntry e in args)
            {
                string key = KeyName(e.Key);
                if (key != null)
                {
                    table[key] = e.Value;
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(type, method, table);
        tweens.Add(tween);
    }

    private void Setup(string _type, string _method, Hashtable _args)
    {
        type = _type;
        method = _method;
        args = _args;
        // Only "time" sets the length here. Published iTween also takes a "speed" key and derives
        // the time from the distance to cover; this stub ignores that key.
        time = args.Contains("time") ? ToFloat(args["time"]) : DEFAULT_TIME;
        delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
        easeType = args.Contains("easetype") ? ToEnum(args["easetype"], DEFAULT_EASE) : DEFAULT_EASE;
        loopType = args.Contains("looptype") ? ToEnum(args["looptype"], LoopType.none) : LoopType.none;
        isLocal = args.Contains("islocal") && System.Convert.ToBoolean(args["islocal"]);
        useRealTime = args.Contains("ignoretimescale") && System.Convert.ToBoolean(args["ignoretimescale"]);
        waiting = true;
        delayLeft = delay;
    }

    // ---- Stop / Count ----

    /// <summary>Stops every tween.</summary>
    public static void Stop()
    {
        foreach (iTween t in Live())
        {
            t.Dispose();
        }
    }

    /// <summary>Stops the tweens on the object.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in Live())
        {
            if (t.gameObject == target)
            {
                t.Dispose();
            }
        }
    }

    /// <summary>Stops the object's tweens of a type ("move", "scale", "rotate", "color", "value", "shake"...).</summary>
    public static void Stop(GameObject target, string type)
    {
        string wanted = (type ?? "").ToLowerInvariant();
        foreach (iTween t in Live())
        {
            if (t.gameObject == target && (t.type + t.method).StartsWith(wanted, StringComparison.Ordinal))
            {
                t.Dispose();
            }
        }
    }

    /// <summary>Stops the object's tweens and, if asked, those of its descendants.</summary>
    public static void Stop(GameObject target, bool includechildren)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween t in Live())
        {
            if (t.gameObject == target || (includechildren && IsDescendant(t.transform, target.transform)))
            {
                t.Dispose();
            }
        }
    }

    /// <summary>The number of tweens on the object (running or waiting on their delay).</summary>
    public static int Count(GameObject target)
    {
        int n = 0;
        foreach (iTween t in Live())
        {
            if (t.gameObject == target)
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>Draws a path in the editor's scene view: a gizmo, nothing here.</summary>
    public static void DrawPath(Transform[] path)
    {
    }

    private static List<iTween> Live()
    {
        tweens.RemoveAll(t => t == null || t.disposed);
        return new List<iTween>(tweens);
    }

    private static bool IsDescendant(Transform t, Transform root)
    {
        for (Transform p = t != null ? t.parent : null; p != null; p = p.parent)
        {
            if (p == root)
            {
                return true;
            }
        }
        return false;
    }

    private void Dispose()
    {
        if (disposed)
        {
            return;
        }
        disposed = true;
        tweens.Remove(this);
        Destroy(this);
    }

    private void OnDestroy()
    {
        disposed = true;
        tweens.Remove(this);
    }

    // ---- Per frame ----

    private void Update()
    {
        if (disposed || args == null)
        {
            return;
        }
        float dt = useRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (waiting)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
            {
                return;
            }
            dt = -delayLeft;     // the part of this frame after the delay ran out
            waiting = false;
            if (!begun)
            {
                Begin();
                if (disposed)
                {
                    return;
                }
            }
        }

        elapsed += dt;
        float percent = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        Apply(percent);
        Fire("onupdate", CurrentValue(percent));
        if (percent >= 1f && !disposed)
        {
            Complete();
        }
    }

    private void Begin()
    {
        begun = true;
        // A newer tween of the same kind replaces a running one on the object (an identical one is dropped).
        if (type != "value")
        {
            foreach (iTween other in Live())
            {
                if (other == this || other.gameObject != gameObject || !other.begun || other.waiting)
                {
                    continue;
                }
                if (other.type != type || (type == "shake" && other.method != method))
                {
                    continue;
                }
                if (SameArgs(other.args, args))
                {
                    Dispose();
                    return;
                }
                other.Dispose();
            }
        }
        CaptureValues();
        Fire("onstart", null);
    }

    private void Complete()
    {
        if (loopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            // Loops start over after the delay again; pingPong turns back.
            if (loopType == LoopType.pingPong)
            {
                reverse = !reverse;
            }
            else if (type != "shake")
            {
                Apply(0f);     // back to the start (a shake already rests at its start)
            }
            elapsed = 0f;
            delayLeft = delay;
            waiting = delay > 0f;
        }
        Fire("oncomplete", null);
    }

    private static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (DictionaryEntry e in a)
        {
            if (!b.Contains(e.Key) || !Equals(e.Value, b[e.Key]))
            {
                return false;
            }
        }
        return true;
    }

    // ---- Values ----

    private void CaptureValues()
    {
        Transform tr = transform;
        switch (type)
        {
            case "move":
            case "scale":
            {
                bool isMove = type == "move";
                Vector3 current = isMove ? (isLocal ? tr.localPosition : tr.position) : tr.localScale;
                Vector3 target = method == "add" ? current + Amount() : Target(current, isMove ? "position" : "scale");
                if (method == "from")
                {
                    fromV = target;
                    toV = current;
                }
                else
                {
                    fromV = current;
                    toV = target;
                }
                break;
            }
            case "rotate":
            {
                Vector3 current = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                fromV = current;
                if (method == "add")
                {
                    toV = current + Amount();
                }
                else
                {
                    // RotateTo turns each axis the short way round.
                    Vector3 target = Target(current, "rotation");
                    toV = new Vector3(current.x + DeltaAngle(current.x, target.x),
                                      current.y + DeltaAngle(current.y, target.y),
                                      current.z + DeltaAngle(current.z, target.z));
                }
                break;
            }
            case "shake":
            {
                fromV = method == "position"
                    ? (isLocal ? tr.localPosition : tr.position)
                    : (isLocal ? tr.localEulerAngles : tr.eulerAngles);
                toV = Amount();
                break;
            }
            case "color":
                CaptureColors();
                break;
            case "value":
                CaptureValueRange();
                break;
        }
    }

    // The x/y/z keys (or "amount") as a vector, 0 where missing.
    private Vector3 Amount()
    {
        return Target(Vector3.zero, "amount");
    }

    // The target: the vector key (or a Transform's matching value) if given, then x/y/z override.
    private Vector3 Target(Vector3 current, string vectorKey)
    {
        Vector3 v = current;
        object given = args[vectorKey];
        if (given is Vector3 g)
        {
            v = g;
        }
        else if (given is Transform t)
        {
            v = vectorKey == "scale" ? t.localScale
              : vectorKey == "rotation" ? (isLocal ? t.localEulerAngles : t.eulerAngles)
              : (isLocal ? t.localPosition : t.position);
        }
        if (args.Contains("x")) v.x = ToFloat(args["x"]);
        if (args.Contains("y")) v.y = ToFloat(args["y"]);
        if (args.Contains("z")) v.z = ToFloat(args["z"]);
        return v;
    }

    private void CaptureValueRange()
    {
        object from = args["from"];
        object to = args["to"];
        if (from is Vector2 f2 && to is Vector2 t2)
        {
            valueKind = 1;
            fromV = new Vector3(f2.x, f2.y, 0f);
            toV = new Vector3(t2.x, t2.y, 0f);
        }
        else if (from is Vector3 f3 && to is Vector3 t3)
        {
            valueKind = 2;
            fromV = f3;
            toV = t3;
        }
        else if (from is Color fc && to is Color tc)
        {
            valueKind = 3;
            fromC = fc;
            toC = tc;
        }
        else
        {
            // Numbers of any type tween as float.
            valueKind = 0;
            fromV = new Vector3(ToFloat(from), 0f, 0f);
            toV = new Vector3(ToFloat(to), 0f, 0f);
        }
    }

    private void Apply(float percent)
    {
        float p = reverse ? 1f - percent : percent;
        Transform tr = transform;
        switch (type)
        {
            case "move":
                if (isLocal) tr.localPosition = Ease(fromV, toV, p);
                else tr.position = Ease(fromV, toV, p);
                break;
            case "scale":
                tr.localScale = Ease(fromV, toV, p);
                break;
            case "rotate":
                if (isLocal) tr.localEulerAngles = Ease(fromV, toV, p);
                else tr.eulerAngles = Ease(fromV, toV, p);
                break;
            case "shake":
                ApplyShake(tr, percent);
                break;
            case "color":
                foreach (ColorTarget c in colorTargets)
                {
                    c.Set(EaseColor(c.from, c.to, p));
                }
                break;
        }
    }

    // Shaking: a random offset within the amount, dying away; at the end the start value comes back.
    private void ApplyShake(Transform tr, float percent)
    {
        Vector3 v = fromV;
        if (percent < 1f)
        {
            float left = 1f - percent;
            v.x += UnityEngine.Random.Range(-toV.x, toV.x) * left;
            v.y += UnityEngine.Random.Range(-toV.y, toV.y) * left;
            v.z += UnityEngine.Random.Range(-toV.z, toV.z) * left;
        }
        if (method == "position")
        {
            if (isLocal) tr.localPosition = v;
            else tr.position = v;
        }
        else
        {
            if (isLocal) tr.localEulerAngles = v;
            else tr.eulerAngles = v;
        }
    }

    // The value handed to onupdate: the tweened value for ValueTo, else "onupdateparams".
    private object CurrentValue(float percent)
    {
        if (type != "value")
        {
            return null;
        }
        float p = reverse ? 1f - percent : percent;
        switch (valueKind)
        {
            case 1:
            {
                Vector3 v = Ease(fromV, toV, p);
                return new Vector2(v.x, v.y);
            }
            case 2:
                return Ease(fromV, toV, p);
            case 3:
                return EaseColor(fromC, toC, p);
            default:
                return EaseValue(fromV.x, toV.x, p);
        }
    }

    private Vector3 Ease(Vector3 a, Vector3 b, float p)
    {
        return new Vector3(EaseValue(a.x, b.x, p), EaseValue(a.y, b.y, p), EaseValue(a.z, b.z, p));
    }

    private Color EaseColor(Color a, Color b, float p)
    {
        return new Color(EaseValue(a.r, b.r, p), EaseValue(a.g, b.g, p), EaseValue(a.b, b.b, p), EaseValue(a.a, b.a, p));
    }

    private float EaseValue(float start, float end, float p)
    {
        switch (easeType)
        {
            case EaseType.easeOutQuad: return easeOutQuad(start, end, p);
            case EaseType.easeInOutQuad: return easeInOutQuad(start, end, p);
            case EaseType.easeOutCubic: return easeOutCubic(start, end, p);
            case EaseType.easeOutQuart: return easeOutQuart(start, end, p);
            case EaseType.easeOutExpo: return easeOutExpo(start, end, p);
            case EaseType.easeInOutSine: return easeInOutSine(start, end, p);
            case EaseType.easeInBack: return easeInBack(start, end, p);
            case EaseType.easeOutBack: return easeOutBack(start, end, p);
            case EaseType.easeOutBounce: return easeOutBounce(start, end, p);
            default: return start + (end - start) * p;
        }
    }

    // ---- ColorTo targets ----

    // A colour-bearing member of a stand-in component: a `color` property or field, or a renderer's
    // material colour.
    private class ColorTarget
    {
        public object owner;
        public PropertyInfo property;
        public FieldInfo field;
        public Color from;
        public Color to;

        public Color Get()
        {
            return property != null ? (Color)property.GetValue(owner) : (Color)field.GetValue(owner);
        }

        public void Set(Color c)
        {
            if (owner is UnityEngine.Object o && o == null)
            {
                return;
            }
            if (property != null) property.SetValue(owner, c);
            else field.SetValue(owner, c);
        }
    }

    private void CaptureColors()
    {
        colorTargets.Clear();
        bool children = !args.Contains("includechildren") || System.Convert.ToBoolean(args["includechildren"]);
        Component[] components = GetComponentsInChildren<Component>();
        // Per object: the components' own `color`; a renderer's material colour only where none has one.
        Dictionary<GameObject, List<Component>> byObject = new Dictionary<GameObject, List<Component>>();
        foreach (Component c in components)
        {
            if (c == null || (!children && c.gameObject != gameObject))
            {
                continue;
            }
            if (!byObject.TryGetValue(c.gameObject, out List<Component> list))
            {
                list = new List<Component>();
                byObject[c.gameObject] = list;
            }
            list.Add(c);
        }
        foreach (List<Component> list in byObject.Values)
        {
            int before = colorTargets.Count;
            foreach (Component c in list)
            {
                ColorTarget direct = ColorMember(c);
                if (direct != null)
                {
                    colorTargets.Add(direct);
                }
            }
            if (colorTargets.Count > before)
            {
                continue;
            }
            foreach (Component c in list)
            {
                if (c.GetType().Assembly != typeof(iTween).Assembly)
                {
                    continue;
                }
                PropertyInfo mat = PublicProperty(c.GetType(), "material");
                object material = mat != null && mat.GetIndexParameters().Length == 0 ? mat.GetValue(c) : null;
                ColorTarget viaMaterial = material != null ? ColorMember(material) : null;
                if (viaMaterial != null)
                {
                    colorTargets.Add(viaMaterial);
                }
            }
        }
        foreach (ColorTarget t in colorTargets)
        {
            t.from = t.Get();
            t.to = TargetColor(t.from);
        }
    }

    // The `color` member of a stand-in object (the game's own scripts are left alone, as iTween knows
    // only the engine's and the libraries' colour holders).
    private static ColorTarget ColorMember(object owner)
    {
        Type t = owner.GetType();
        if (t.Assembly != typeof(iTween).Assembly)
        {
            return null;
        }
        PropertyInfo p = PublicProperty(t, "color");
        if (p != null && p.PropertyType == typeof(Color) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
        {
            return new ColorTarget { owner = owner, property = p };
        }
        FieldInfo f = null;
        for (Type b = t; b != null && f == null; b = b.BaseType)
        {
            f = b.GetField("color", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        }
        if (f != null && f.FieldType == typeof(Color))
        {
            return new ColorTarget { owner = owner, field = f };
        }
        return null;
    }

    // The most derived public instance property of the name (a `new` one hides the base's).
    private static PropertyInfo PublicProperty(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (p.Name == name && p.GetIndexParameters().Length == 0)
                {
                    return p;
                }
            }
        }
        return null;
    }

    private Color TargetColor(Color current)
    {
        Color c = args["color"] is Color given ? given : current;
        if (args.Contains("r")) c.r = ToFloat(args["r"]);
        if (args.Contains("g")) c.g = ToFloat(args["g"]);
        if (args.Contains("b")) c.b = ToFloat(args["b"]);
        if (args.Contains("a")) c.a = ToFloat(args["a"]);
        return c;
    }

    // ---- Callbacks ----

    // Calls the callback under the key: a delegate, or a method name called on the scripts of the key's
    // target object (the tweened object by default) with the "...params" value or the given value.
    private void Fire(string key, object value)
    {
        object callback = args[key];
        if (callback == null)
        {
            return;
        }
        // Here a caller's "onupdateparams" wins over the tweened value. Published iTween's ValueTo
        // writes the current value into onupdateparams every frame, so its onupdate always
        // receives the value.
        object param = args.Contains(key + "params") ? args[key + "params"] : value;
        try
        {
            if (callback is Delegate d)
            {
                InvokeDelegate(d, param);
            }
            else if (callback is string name)
            {
                GameObject target = args[key + "target"] as GameObject;
                if (target == null)
                {
                    target = args.Contains(key + "target") ? null : gameObject;
                }
                if (target != null)
                {
                    SendByName(target, name, param);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
        }
    }

    private static void InvokeDelegate(Delegate d, object param)
    {
        if (d is Action a)
        {
            a();
        }
        else if (d is Action<object> ao)
        {
            ao(param);
        }
        else
        {
            ParameterInfo[] ps = d.Method.GetParameters();
            d.DynamicInvoke(ps.Length == 0 ? new object[0] : new object[] { ConvertArg(param, ps[0].ParameterType) });
        }
    }

    // Like SendMessage: the named method (any access, 0 or 1 parameter) on every script of the object.
    private static void SendByName(GameObject target, string name, object param)
    {
        foreach (MonoBehaviour script in target.transform.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (script == null || script.gameObject != target)
            {
                continue;
            }
            MethodInfo m = FindMethod(script.GetType(), name, param != null);
            if (m == null)
            {
                continue;
            }
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                m.Invoke(script, ps.Length == 0 ? null : new object[] { ConvertArg(param, ps[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    private static MethodInfo FindMethod(Type type, string name, bool haveParam)
    {
        const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo zero = null;
            MethodInfo one = null;
            foreach (MethodInfo m in t.GetMethods(FLAGS))
            {
                if (m.Name != name || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                int n = m.GetParameters().Length;
                if (n == 0 && zero == null) zero = m;
                if (n == 1 && one == null) one = m;
            }
            MethodInfo found = haveParam ? (one ?? zero) : (zero ?? one);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private static object ConvertArg(object value, Type to)
    {
        if (value == null)
        {
            return to.IsValueType ? Activator.CreateInstance(to) : null;
        }
        if (to.IsInstanceOfType(value))
        {
            return value;
        }
        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to) && !to.IsEnum)
        {
            return System.Convert.ChangeType(value, to);
        }
        return value;
    }

    // ---- Small helpers ----

    private static float ToFloat(object o)
    {
        return o == null ? 0f : System.Convert.ToSingle(o);
    }

    private static T ToEnum<T>(object o, T fallback) where T : struct
    {
        if (o is T t)
        {
            return t;
        }
        if (o is string s && Enum.TryParse(s, true, out T parsed))
        {
            return parsed;
        }
        return fallback;
    }

    private static float DeltaAngle(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    // ---- Easing: (start, end, value 0..1) ----

    private static float easeOutQuad(float start, float end, float value)
    {
        end -= start;
        return -end * value * (value - 2f) + start;
    }

    private static float easeInOutQuad(float start, float end, float value)
    {
        end -= start;
        value *= 2f;
        if (value < 1f)
        {
            return end * 0.5f * value * value + start;
        }
        value -= 1f;
        return -end * 0.5f * (value * (value - 2f) - 1f) + start;
    }

    private static float easeOutCubic(float start, float end, float value)
    {
        end -= start;
        value -= 1f;
        return end * (value * value * value + 1f) + start;
    }

    private static float easeOutQuart(float start, float end, float value)
    {
        end -= start;
        value -= 1f;
        return -end * (value * value * value * value - 1f) + start;
    }

    /// <summary>Quartic ease in and out from start to end; value runs 0..1.</summary>
    public static float easeInOutQuart(float start, float end, float value)
    {
        end -= start;
        value *= 2f;
        if (value < 1f)
        {
            return end * 0.5f * value * value * value * value + start;
        }
        value -= 2f;
        return -end * 0.5f * (value * value * value * value - 2f) + start;
    }

    /// <summary>Exponential ease out from start to end; value runs 0..1 (1 gives end exactly).</summary>
    public static float easeOutExpo(float start, float end, float value)
    {
        // Published iTween has no value >= 1 case, so its formula alone stops at 1 - 2^-10 ≈
        // 0.99902 of the way. Here value 1 gives end directly.
        if (value >= 1f)
        {
            return end;
        }
        end -= start;
        return end * (1f - (float)Math.Pow(2.0, -10.0 * value)) + start;
    }

    private static float easeInOutSine(float start, float end, float value)
    {
        end -= start;
        return -end * 0.5f * ((float)Math.Cos(Math.PI * value) - 1f) + start;
    }

    private static float easeInBack(float start, float end, float value)
    {
        const float S = 1.70158f;
        end -= start;
        return end * value * value * ((S + 1f) * value - S) + start;
    }

    private static float easeOutBack(float start, float end, float value)
    {
        const float S = 1.70158f;
        end -= start;
        value -= 1f;
        return end * (value * value * ((S + 1f) * value + S) + 1f) + start;
    }

    private static float easeOutBounce(float start, float end, float value)
    {
        end -= start;
        if (value < 1f / 2.75f)
        {
            return end * (7.5625f * value * value) + start;
        }
        if (value < 2f / 2.75f)
        {
            value -= 1.5f / 2.75f;
            return end * (7.5625f * value * value + 0.75f) + start;
        }
        if (value < 2.5f / 2.75f)
        {
            value -= 2.25f / 2.75f;
            return end * (7.5625f * value * value + 0.9375f) + start;
        }
        value -= 2.625f / 2.75f;
        return end * (7.5625f * value * value + 0.984375f) + start;
    }
}
