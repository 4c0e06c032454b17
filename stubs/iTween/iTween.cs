// Stands in for iTween (global namespace): MoveTo/MoveAdd/RotateAdd/LookTo/ValueTo/ShakePosition/Stop as a component that animates its GameObject on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;
using HEase = Holoville.HOTween.EaseType;

/// <summary>
/// Hash keys read (case-insensitive, so "easeType"/"loopType" work): time (default 1), delay,
/// easetype (iTween.EaseType or its name; default easeOutExpo), looptype ("none"/"loop"/"pingPong"),
/// x/y/z, position, amount, looktarget (Vector3 or Transform), from/to, onupdate/onupdatetarget,
/// oncomplete/oncompletetarget/oncompleteparams. Unknown keys such as the misspelt "easytype" are
/// ignored, as real iTween does. A new MoveTo on the same axes, LookTo, or ValueTo with the same
/// onupdate replaces a running one on that GameObject.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>The members the game uses; any HOTween ease name also works as a string.</summary>
    public enum EaseType { linear, easeInOutQuad, easeInSine, easeOutSine }

    enum Kind { MoveTo, MoveAdd, RotateAdd, LookTo, ValueTo, Shake }

    Kind kind;
    Dictionary<string, object> args;
    float time = 1f, delay, elapsed;
    HEase ease = HEase.EaseOutExpo;
    int loop;           // 0 none, 1 loop, 2 ping-pong
    int mask = 7;       // axes written by MoveTo: x=1, y=2, z=4
    bool started, stopped, reverse;
    Vector3 from, to, applied;
    float fromF, toF;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.MoveTo, args);

    /// <summary>Moves by amount (or x/y/z) in the object's own axes.</summary>
    public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, Kind.MoveAdd, args);

    /// <summary>Rotates by amount (or x/y/z) euler degrees in the object's own axes.</summary>
    public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, Kind.RotateAdd, args);

    public static void LookTo(GameObject target, Hashtable args) => Launch(target, Kind.LookTo, args);

    /// <summary>Sends the float from "from" to "to" to the "onupdate" method each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, Kind.ValueTo, args);

    /// <summary>Random offsets up to amount, shrinking to none by the end.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
        => Launch(target, Kind.Shake, Hash("amount", amount, "time", time));

    /// <summary>Stops every iTween on the GameObject where it is; no oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween it in target.GetComponents<iTween>()) it.Kill();
    }

    static void Launch(GameObject go, Kind kind, Hashtable hash)
    {
        if (go == null) return;
        var a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in hash) a[e.Key.ToString()] = e.Value;
        int mask = 7;
        if (kind == Kind.MoveTo && !a.ContainsKey("position"))
            mask = (a.ContainsKey("x") ? 1 : 0) | (a.ContainsKey("y") ? 2 : 0) | (a.ContainsKey("z") ? 4 : 0);
        if (kind == Kind.MoveTo || kind == Kind.LookTo || kind == Kind.ValueTo)
            foreach (iTween old in go.GetComponents<iTween>())
                if (!old.stopped && old.kind == kind && (old.mask & mask) != 0
                    && (kind != Kind.ValueTo || Equals(old.Arg("onupdate"), a.GetValueOrDefault("onupdate"))))
                    old.Kill();

        iTween it = go.AddComponent<iTween>();
        it.kind = kind;
        it.args = a;
        it.mask = mask;
        if (a.TryGetValue("time", out object v)) it.time = Convert.ToSingle(v);
        if (a.TryGetValue("delay", out v)) it.delay = Convert.ToSingle(v);
        if (a.TryGetValue("easetype", out v)) it.ease = ParseEase(v);
        if (a.TryGetValue("looptype", out v))
        {
            string s = v.ToString().ToLowerInvariant();
            it.loop = s == "loop" ? 1 : s == "pingpong" ? 2 : 0;
        }
    }

    static HEase ParseEase(object v)
    {
        string name = v.ToString();
        if (Enum.TryParse(name, true, out HEase e)) return e;
        if (name == "spring") return HEase.EaseOutBack;
        if (name == "punch") return HEase.EaseOutElastic;
        return HEase.EaseOutExpo;
    }

    object Arg(string key) => args != null && args.TryGetValue(key, out object v) ? v : null;

    float F(string key, float def) => args.TryGetValue(key, out object v) ? Convert.ToSingle(v) : def;

    Vector3 Amount()
    {
        if (args.TryGetValue("amount", out object v)) return (Vector3)v;
        return new Vector3(F("x", 0), F("y", 0), F("z", 0));
    }

    static Vector3 PointOf(object v) => v is Transform t ? t.position : (Vector3)v;

    void Kill()
    {
        stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (stopped) return;
        float dt = Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
            delay = 0;
        }
        if (!started) { started = true; Begin(); }
        elapsed += dt;
        float p = time > 0 ? Math.Min(1f, elapsed / time) : 1f;
        Apply(reverse ? 1 - p : p, p >= 1);
        if (p < 1) return;
        if (loop == 0)
        {
            Kill();
            Message(Arg("oncompletetarget") as GameObject ?? gameObject, Arg("oncomplete") as string,
                    Arg("oncompleteparams"), args.ContainsKey("oncompleteparams"));
            return;
        }
        elapsed = 0;
        if (loop == 2) reverse = !reverse;
    }

    /// <summary>Start values are read when the delay has passed.</summary>
    void Begin()
    {
        switch (kind)
        {
            case Kind.MoveTo:
                from = to = transform.position;
                if (args.TryGetValue("position", out object pos)) to = PointOf(pos);
                to = new Vector3(F("x", to.x), F("y", to.y), F("z", to.z));
                break;
            case Kind.MoveAdd:
            case Kind.RotateAdd:
            case Kind.Shake:
                to = Amount();
                break;
            case Kind.LookTo:
                from = transform.eulerAngles;
                Quaternion saved = transform.rotation;
                transform.LookAt(PointOf(Arg("looktarget")));
                Vector3 end = transform.eulerAngles;
                transform.rotation = saved;
                to = from + new Vector3(Turn(end.x - from.x), Turn(end.y - from.y), Turn(end.z - from.z));
                break;
            case Kind.ValueTo:
                fromF = F("from", 0);
                toF = F("to", 0);
                break;
        }
    }

    /// <summary>An angle difference as the short turn, in (-180, 180].</summary>
    static float Turn(float a)
    {
        a %= 360f;
        return a > 180f ? a - 360f : a <= -180f ? a + 360f : a;
    }

    void Apply(float p, bool last)
    {
        float e = EaseCurves.Eval(ease, p, 1.70158f, 0);
        switch (kind)
        {
            case Kind.MoveTo:
                Vector3 goal = from + (to - from) * e, cur = transform.position;
                if ((mask & 1) != 0) cur.x = goal.x;
                if ((mask & 2) != 0) cur.y = goal.y;
                if ((mask & 4) != 0) cur.z = goal.z;
                transform.position = cur;
                break;
            case Kind.MoveAdd:
                transform.position += transform.TransformDirection(to * e - applied);
                applied = to * e;
                break;
            case Kind.RotateAdd:
                transform.Rotate(to * e - applied);
                applied = to * e;
                break;
            case Kind.LookTo:
                transform.eulerAngles = from + (to - from) * e;
                break;
            case Kind.ValueTo:
                Message(Arg("onupdatetarget") as GameObject ?? gameObject, Arg("onupdate") as string, fromF + (toF - fromF) * e, true);
                break;
            case Kind.Shake:
                float k = last ? 0 : 1 - p;
                Vector3 off = new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y),
                                          UnityEngine.Random.Range(-to.z, to.z)) * k;
                transform.position += off - applied;
                applied = off;
                break;
        }
    }

    /// <summary>Like SendMessage: calls the first method of that name (0 or 1 parameter) on each
    /// MonoBehaviour of the GameObject, converting a numeric argument to the parameter type.</summary>
    static void Message(GameObject go, string method, object arg, bool hasArg)
    {
        if (go == null || string.IsNullOrEmpty(method)) return;
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = null;
            for (Type t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(flags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object a = hasArg ? arg : null;
            if (ps.Length == 1 && a is IConvertible && !ps[0].ParameterType.IsInstanceOfType(a) && ps[0].ParameterType.IsPrimitive)
                a = Convert.ChangeType(a, ps[0].ParameterType);
            m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { a }, null);
        }
    }
}
