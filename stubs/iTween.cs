// Replacement for the iTween tween library (a plug-in of the Unity game), written for this
// project from the game's calls: MoveTo, ScaleTo, RotateTo, FadeTo, Hash, EaseType, CameraFadeAdd.
// A tween is a component on its target GameObject, so it advances only while the target is active.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutBack,
        easeInExpo,
        easeOutExpo
    }

    enum Kind { Move, Scale, Rotate, Fade }

    Kind kind;
    float duration = 1f;
    float elapsed;
    EaseType ease = EaseType.easeOutExpo;
    bool isLocal;
    bool started;
    bool finished;

    Vector3 fromVector;
    Vector3 toVector;
    float toAlpha;
    Image[] images;
    float[] fromAlphas;

    string onComplete;
    GameObject onCompleteTarget;
    object onCompleteParams;
    bool hasCompleteParams;

    // ---------------------------------------------------------------- public API

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd count leaves its last key out silently, while iTween's own Hash logs an error for
        // an odd number of arguments and returns null; e.g. Hash("time", 1f, "delay") holds only
        // "time".
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, args);
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Fade, args);
    }

    /// <summary>Adds the full-screen fade layer; here a plain GameObject that draws nothing.</summary>
    public static GameObject CameraFadeAdd(Texture2D texture, int depth)
    {
        return new GameObject("iTween Camera Fade");
    }

    // ---------------------------------------------------------------- setting up

    static void Launch(GameObject target, Kind kind, Hashtable raw)
    {
        if (target == null)
        {
            return;
        }
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry entry in raw)
        {
            args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }

        // A new tween of a kind replaces the running one of that kind on the target.
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running != null && running.kind == kind && !running.finished)
            {
                running.finished = true;
                Destroy(running);
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        // Only time, easetype, islocal, the target value and the oncomplete keys are read, so a
        // "delay", "speed" or "looptype" entry has no effect here, unlike iTween, which waits,
        // derives the time from the speed or loops.
        if (args.ContainsKey("time"))
        {
            tween.duration = Convert.ToSingle(args["time"]);
        }
        if (args.ContainsKey("easetype"))
        {
            object e = args["easetype"];
            tween.ease = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
        }
        if (args.ContainsKey("islocal"))
        {
            tween.isLocal = Convert.ToBoolean(args["islocal"]);
        }
        switch (kind)
        {
            case Kind.Move:
                tween.toVector = (Vector3)args["position"];
                break;
            case Kind.Scale:
                tween.toVector = (Vector3)args["scale"];
                break;
            case Kind.Rotate:
                tween.toVector = (Vector3)args["rotation"];
                break;
            case Kind.Fade:
                tween.toAlpha = Convert.ToSingle(args.ContainsKey("alpha") ? args["alpha"] : args["amount"]);
                break;
        }
        if (args.ContainsKey("oncomplete"))
        {
            tween.onComplete = (string)args["oncomplete"];
        }
        tween.onCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
        if (args.ContainsKey("oncompleteparams"))
        {
            tween.onCompleteParams = args["oncompleteparams"];
            tween.hasCompleteParams = true;
        }
    }

    // The start values are taken on the first frame the tween runs, as the target is then.
    void Begin()
    {
        started = true;
        switch (kind)
        {
            case Kind.Move:
                fromVector = isLocal ? transform.localPosition : transform.position;
                break;
            case Kind.Scale:
                fromVector = transform.localScale;
                break;
            case Kind.Rotate:
                fromVector = transform.localEulerAngles;
                break;
            case Kind.Fade:
                images = gameObject.GetComponentsInChildren<Image>();
                fromAlphas = new float[images.Length];
                for (int i = 0; i < images.Length; i++)
                {
                    fromAlphas[i] = images[i].color.a;
                }
                break;
        }
    }

    // ---------------------------------------------------------------- running

    void Update()
    {
        if (finished)
        {
            return;
        }
        if (!started)
        {
            Begin();
        }
        elapsed += Time.deltaTime;
        if (duration <= 0f || elapsed >= duration - 0.0001f)
        {
            Finish();
            return;
        }
        Apply(Ease(ease, elapsed / duration));
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Move:
                Vector3 p = Between(fromVector, toVector, t);
                if (isLocal) transform.localPosition = p; else transform.position = p;
                break;
            case Kind.Scale:
                transform.localScale = Between(fromVector, toVector, t);
                break;
            case Kind.Rotate:
                transform.localEulerAngles = Between(fromVector, toVector, t);
                break;
            case Kind.Fade:
                for (int i = 0; i < images.Length; i++)
                {
                    if (images[i] == null) continue;
                    Color c = images[i].color;
                    c.a = fromAlphas[i] + (toAlpha - fromAlphas[i]) * t;
                    images[i].color = c;
                }
                break;
        }
    }

    void Finish()
    {
        finished = true;
        // The exact end value, then the completion message, then the tween goes.
        switch (kind)
        {
            case Kind.Move:
                if (isLocal) transform.localPosition = toVector; else transform.position = toVector;
                break;
            case Kind.Scale:
                transform.localScale = toVector;
                break;
            case Kind.Rotate:
                transform.localEulerAngles = toVector;
                break;
            case Kind.Fade:
                for (int i = 0; i < images.Length; i++)
                {
                    if (images[i] == null) continue;
                    Color c = images[i].color;
                    c.a = toAlpha;
                    images[i].color = c;
                }
                break;
        }
        if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
        {
            onCompleteTarget.SendMessage(onComplete, hasCompleteParams ? onCompleteParams : null);
        }
        Destroy(this);
    }

    static Vector3 Between(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    /// <summary>Robert Penner's easing curves, as progress 0..1 mapped to 0..1 (overshooting for easeOutBack).</summary>
    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInExpo:
                // The 0 at t = 0 is set here, while iTween's own easeInExpo uses 2^(10(t-1))
                // throughout and starts at 2^-10, about 0.001.
                return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutBack:
                const float s = 1.70158f;
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            default: // easeOutExpo
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }
}
