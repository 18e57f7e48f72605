// Stand-in for the iTween tweening library: each static call adds an iTween component to its target that runs in
// Update on the engine's simulated time (scaled, or unscaled with "ignoretimescale") and moves, scales, rotates,
// shakes or punches the target's transform, or (ValueTo) computes a float/Vector2/Vector3/Color value.
// Arguments come from the hashtable: time (or speed), delay, easetype (enum or name), looptype, name, islocal,
// position/scale/rotation/amount/path, from/to, and the callbacks onstart/onupdate/oncomplete with their
// *target (default: the tweened object), sent by SendMessage. ValueTo's onupdate gets the value.
// A new move/scale/rotate/shake/punch replaces a running one of the same kind on the same object.
// Defaults: time 1 s, delay 0, easetype easeOutExpo, no loop, world space.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Parse errors behave differently here than in iTween. An odd number of arguments throws
/// ArgumentException in this stub. In iTween, Hash logs an error and returns null.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// This stub has only some of iTween's ease types; spring, punch and the cubic curves are among
    /// those missing. A missing name given as a string is not parsed and gives easeOutExpo. A
    /// missing name given as an enum value does not compile.
    /// </summary>
    public enum EaseType
    {
        linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInQuint, easeOutQuint, easeOutSine, easeOutExpo,
        easeInOutExpo, easeOutCirc, easeOutBounce, easeInBack, easeOutBack, easeOutElastic
    }

    public enum LoopType { none, loop, pingPong }

    private enum Kind { Move, MoveBy, Scale, Rotate, Shake, Punch, Value }

    private Kind mKind;
    private Hashtable mArgs;
    private string mName;
    private float mTime;
    private float mDelay;
    private EaseType mEase;
    private LoopType mLoop;
    private bool mLocal;
    private bool mIgnoreTimeScale;

    private bool mStarted;
    private bool mStopped;
    private bool mPaused;
    private bool mReverse;
    private float mElapsed;
    private float mLastRealtime;

    // Start and end of the tween (positions, scales, euler angles or values), and a path for MoveTo's "path".
    private Vector3 mFrom;
    private Vector3 mTo;
    private Vector3[] mPath;
    private object mValueFrom;
    private object mValueTo;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key/value pairs");
        }
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    // Sets the target's scale to "scale" now and tweens it back to the scale it had.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        args = (Hashtable)args.Clone();
        Vector3 original = target.transform.localScale;
        target.transform.localScale = ToScale(args["scale"], original);
        args["scale"] = original;
        Launch(target, args, Kind.Scale);
    }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in TweensOn(target))
        {
            tween.Dispose();
        }
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in TweensOn(target))
        {
            if (tween.mName == name)
            {
                tween.Dispose();
            }
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in TweensOn(target))
        {
            tween.mPaused = true;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in TweensOn(target))
        {
            tween.mPaused = false;
        }
    }

    // Draws a path in the editor's scene view; nothing is drawn in this stand-in.
    public static void DrawPath(Transform[] path, Color color)
    {
    }

    private static iTween[] TweensOn(GameObject target)
    {
        return target == null ? new iTween[0] : target.transform.GetComponents<iTween>();
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            return;
        }
        if (kind != Kind.Value)
        {
            foreach (iTween running in TweensOn(target))
            {
                if (running.mKind == kind && !running.mStopped)
                {
                    running.Dispose();
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Configure(kind, (Hashtable)args.Clone());
    }

    private void Configure(Kind kind, Hashtable args)
    {
        mKind = kind;
        mArgs = args;
        mName = args["name"] as string;
        mTime = args.ContainsKey("time") ? ToFloat(args["time"]) : 1f;
        mDelay = args.ContainsKey("delay") ? ToFloat(args["delay"]) : 0f;
        mEase = args.ContainsKey("easetype") ? ParseEnum(args["easetype"], EaseType.easeOutExpo) : EaseType.easeOutExpo;
        mLoop = args.ContainsKey("looptype") ? ParseEnum(args["looptype"], LoopType.none) : LoopType.none;
        mLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        mIgnoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        mLastRealtime = Time.realtimeSinceStartup;
    }

    private void Dispose()
    {
        if (!mStopped)
        {
            mStopped = true;
            Destroy(this);
        }
    }

    // Unscaled time is counted from here, so time spent switched off is not made up at once.
    private void OnEnable()
    {
        mLastRealtime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        float now = Time.realtimeSinceStartup;
        float delta = mIgnoreTimeScale ? now - mLastRealtime : Time.deltaTime;
        mLastRealtime = now;
        if (mStopped || mPaused || mArgs == null)
        {
            return;
        }
        if (!mStarted)
        {
            mDelay -= delta;
            if (mDelay > 0f)
            {
                return;
            }
            delta = -mDelay;
            BeginTween();
            if (mStopped)
            {
                return;
            }
        }
        mElapsed += delta;
        while (mTime <= 0f || mElapsed >= mTime - 1e-5f)
        {
            Apply(mReverse ? 0f : 1f);
            Callback("onupdate", CurrentValue(mReverse ? 0f : 1f));
            Callback("oncomplete", null);
            if (mLoop == LoopType.none || mTime <= 0f || mStopped)
            {
                Dispose();
                return;
            }
            mElapsed -= mTime;
            if (mLoop == LoopType.pingPong)
            {
                mReverse = !mReverse;
            }
        }
        float percent = mElapsed / mTime;
        if (mReverse)
        {
            percent = 1f - percent;
        }
        Apply(percent);
        Callback("onupdate", CurrentValue(percent));
    }

    // The start of the tween, after its delay: the start values are taken from the object now.
    private void BeginTween()
    {
        mStarted = true;
        Transform t = transform;
        switch (mKind)
        {
            case Kind.Move:
                mFrom = mLocal ? t.localPosition : t.position;
                if (mArgs.ContainsKey("path"))
                {
                    SetupPath();
                }
                else
                {
                    mTo = ToVector(mArgs["position"], mFrom, !mLocal);
                }
                break;
            case Kind.MoveBy:
                mLocal = false;
                mFrom = t.position;
                Vector3 amount = ToVector(mArgs["amount"], Vector3.zero, false);
                bool self = !mArgs.ContainsKey("space") || (Space)mArgs["space"] == Space.Self;
                mTo = mFrom + (self ? t.rotation * amount : amount);
                break;
            case Kind.Scale:
                mFrom = t.localScale;
                mTo = ToScale(mArgs["scale"], mFrom);
                break;
            case Kind.Rotate:
                mFrom = mLocal ? t.localEulerAngles : t.eulerAngles;
                object rotation = mArgs["rotation"];
                mTo = rotation is Transform ? (mLocal ? ((Transform)rotation).localEulerAngles : ((Transform)rotation).eulerAngles) : ToVector(rotation, mFrom, false);
                for (int axis = 0; axis < 3; axis++)
                {
                    // The shorter way round each axis.
                    float d = Mathf.Repeat(Get(mTo, axis) - Get(mFrom, axis) + 180f, 360f) - 180f;
                    Set(ref mTo, axis, Get(mFrom, axis) + d);
                }
                break;
            case Kind.Shake:
                mFrom = mLocal ? t.localPosition : t.position;
                mTo = ToVector(mArgs["amount"], Vector3.zero, false);
                break;
            case Kind.Punch:
                mFrom = t.localScale;
                mTo = ToVector(mArgs["amount"], Vector3.zero, false);
                break;
            case Kind.Value:
                mValueFrom = mArgs["from"];
                mValueTo = mArgs["to"];
                break;
        }
        if (mArgs.ContainsKey("speed"))
        {
            float speed = ToFloat(mArgs["speed"]);
            mTime = speed > 0f ? Distance() / speed : 0f;
        }
        Callback("onstart", null);
    }

    private void SetupPath()
    {
        object path = mArgs["path"];
        Vector3[] nodes;
        if (path is Transform[])
        {
            Transform[] transforms = (Transform[])path;
            nodes = new Vector3[transforms.Length];
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = mLocal ? transforms[i].localPosition : transforms[i].position;
            }
        }
        else
        {
            nodes = (Vector3[])path;
        }
        bool moveToPath = !mArgs.ContainsKey("movetopath") || (bool)mArgs["movetopath"];
        if (moveToPath || nodes.Length == 0)
        {
            Vector3[] withStart = new Vector3[nodes.Length + 1];
            withStart[0] = mFrom;
            Array.Copy(nodes, 0, withStart, 1, nodes.Length);
            nodes = withStart;
        }
        mPath = nodes;
        mFrom = nodes[0];
        mTo = nodes[nodes.Length - 1];
    }

    private float Distance()
    {
        if (mKind != Kind.Value)
        {
            return (mTo - mFrom).magnitude;
        }
        object from = mValueFrom, to = mValueTo;
        if (from is Vector3 || from is Vector2)
        {
            return (ToVector(to, Vector3.zero, false) - ToVector(from, Vector3.zero, false)).magnitude;
        }
        if (from is Color)
        {
            Color a = (Color)from, b = (Color)to;
            return (new Vector3(b.r - a.r, b.g - a.g, b.b - a.b)).magnitude;
        }
        return Math.Abs(ToFloat(to) - ToFloat(from));
    }

    private void Apply(float percent)
    {
        Transform t = transform;
        float eased = Ease(mEase, percent);
        switch (mKind)
        {
            case Kind.Move:
            case Kind.MoveBy:
                Vector3 before = mLocal ? t.localPosition : t.position;
                Vector3 position = mPath != null ? PathPoint(eased) : Lerp(mFrom, mTo, eased);
                if (mLocal)
                {
                    t.localPosition = position;
                }
                else
                {
                    t.position = position;
                }
                Orient(t, position - before);
                break;
            case Kind.Scale:
                t.localScale = Lerp(mFrom, mTo, eased);
                break;
            case Kind.Rotate:
                Vector3 euler = Lerp(mFrom, mTo, eased);
                if (mLocal)
                {
                    t.localEulerAngles = euler;
                }
                else
                {
                    t.eulerAngles = euler;
                }
                break;
            case Kind.Shake:
                // Random offsets within the amount, dying away to none at the end.
                float decay = 1f - percent;
                Vector3 offset = percent >= 1f ? Vector3.zero : new Vector3(
                    UnityEngine.Random.Range(-mTo.x, mTo.x) * decay,
                    UnityEngine.Random.Range(-mTo.y, mTo.y) * decay,
                    UnityEngine.Random.Range(-mTo.z, mTo.z) * decay);
                if (mLocal)
                {
                    t.localPosition = mFrom + offset;
                }
                else
                {
                    t.position = mFrom + offset;
                }
                break;
            case Kind.Punch:
                // A quick swing out by the amount that springs back and settles at the start scale.
                float swing = percent >= 1f ? 0f : (float)Math.Sin(percent * Math.PI * 6.0) * (1f - percent);
                t.localScale = mFrom + mTo * swing;
                break;
        }
    }

    private void Orient(Transform t, Vector3 moved)
    {
        object lookTarget = mArgs["looktarget"];
        if (lookTarget is Transform)
        {
            t.LookAt(((Transform)lookTarget).position);
        }
        else if (lookTarget is Vector3)
        {
            t.LookAt((Vector3)lookTarget);
        }
        else if (mArgs.ContainsKey("orienttopath") && (bool)mArgs["orienttopath"] && moved.sqrMagnitude > 1e-12f)
        {
            t.rotation = Quaternion.LookRotation(mLocal && t.parent != null ? t.parent.rotation * moved : moved);
        }
    }

    // A Catmull-Rom curve through the path's points, each span taking an equal share of the tween.
    private Vector3 PathPoint(float percent)
    {
        int spans = mPath.Length - 1;
        if (spans <= 0)
        {
            return mPath[0];
        }
        float u = percent * spans;
        int i = Mathf.Clamp((int)Math.Floor(u), 0, spans - 1);
        float s = u - i;
        Vector3 p0 = mPath[i > 0 ? i - 1 : i], p1 = mPath[i], p2 = mPath[i + 1], p3 = mPath[i + 2 <= spans ? i + 2 : i + 1];
        return 0.5f * ((2f * p1) + (p2 - p0) * s + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (s * s) + (3f * p1 - p0 - 3f * p2 + p3) * (s * s * s));
    }

    // ValueTo's current value, of the type of "from" (numbers as float); null for the other tweens.
    private object CurrentValue(float percent)
    {
        if (mKind != Kind.Value)
        {
            return null;
        }
        float e = Ease(mEase, percent);
        object from = mValueFrom, to = mValueTo;
        if (from is Vector2)
        {
            Vector2 a = (Vector2)from, b = (Vector2)to;
            return new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e);
        }
        if (from is Vector3)
        {
            return Lerp((Vector3)from, ToVector(to, Vector3.zero, false), e);
        }
        if (from is Color)
        {
            Color a = (Color)from, b = (Color)to;
            return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
        }
        float f = ToFloat(from);
        return f + (ToFloat(to) - f) * e;
    }

    private void Callback(string key, object value)
    {
        object method = mArgs[key];
        if (!(method is string) || string.IsNullOrEmpty((string)method))
        {
            return;
        }
        GameObject receiver = mArgs[key + "target"] as GameObject;
        if (!mArgs.ContainsKey(key + "target"))
        {
            receiver = gameObject;
        }
        if (receiver == null)
        {
            return;
        }
        receiver.SendMessage((string)method, value, SendMessageOptions.DontRequireReceiver);
    }

    // The standard easing curves: percent 0..1 in, eased 0..1 out (back and elastic overshoot).
    private static float Ease(EaseType ease, float p)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return p * (2f - p);
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            case EaseType.easeInQuint: return p * p * p * p * p;
            case EaseType.easeOutQuint: { float q = 1f - p; return 1f - q * q * q * q * q; }
            case EaseType.easeOutSine: return (float)Math.Sin(p * Math.PI / 2.0);
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * p);
            case EaseType.easeInOutExpo:
                if (p <= 0f || p >= 1f) return p <= 0f ? 0f : 1f;
                return p < 0.5f ? (float)Math.Pow(2.0, 20.0 * p - 10.0) / 2f : (2f - (float)Math.Pow(2.0, -20.0 * p + 10.0)) / 2f;
            case EaseType.easeOutCirc: return (float)Math.Sqrt(1.0 - (p - 1.0) * (p - 1.0));
            case EaseType.easeOutBounce: return Bounce(p);
            case EaseType.easeInBack: return p * p * ((back + 1f) * p - back);
            case EaseType.easeOutBack: { float q = p - 1f; return q * q * ((back + 1f) * q + back) + 1f; }
            case EaseType.easeOutElastic:
                if (p <= 0f || p >= 1f) return p <= 0f ? 0f : 1f;
                return (float)(Math.Pow(2.0, -10.0 * p) * Math.Sin((p * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
            default: return p;
        }
    }

    private static float Bounce(float p)
    {
        const float n = 7.5625f, d = 2.75f;
        if (p < 1f / d) return n * p * p;
        if (p < 2f / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
        if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
        p -= 2.625f / d;
        return n * p * p + 0.984375f;
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    // A Vector3 argument, a Vector2 (z kept from fallback), or a Transform's position (world or local).
    private static Vector3 ToVector(object value, Vector3 fallback, bool world)
    {
        if (value is Vector3) return (Vector3)value;
        if (value is Vector2) return new Vector3(((Vector2)value).x, ((Vector2)value).y, fallback.z);
        Transform t = value as Transform;
        if (t != null) return world ? t.position : t.localPosition;
        return fallback;
    }

    // A scale argument: a Vector3, or a Transform's scale.
    private static Vector3 ToScale(object value, Vector3 fallback)
    {
        Transform t = value as Transform;
        return t != null ? t.localScale : ToVector(value, fallback, false);
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    private static T ParseEnum<T>(object value, T fallback) where T : struct
    {
        if (value is T) return (T)value;
        T parsed;
        return value is string && Enum.TryParse((string)value, true, out parsed) ? parsed : fallback;
    }

    private static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : (axis == 1 ? v.y : v.z); }

    private static void Set(ref Vector3 v, int axis, float value)
    {
        if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
    }
}
