// Stand-in for the iTween animation library: MoveTo, ScaleTo, RotateTo (the transform) and
// FadeTo, ColorTo (the object's widget) run over frames of Time.deltaTime, end exactly on the
// target, then send "oncomplete" to "oncompletetarget" (the tweened object by default). Keys
// match in any case; a new tween of the same kind on an object replaces the one running there.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutBack, easeInBack, spring, punch }

    string kind;
    Hashtable args;
    float duration, delay, elapsed;
    bool isLocal;
    Vector3 from, to;
    Color fromColor, toColor;

    public static Hashtable Hash(params object[] pairs)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < pairs.Length; i += 2) table[(string)pairs[i]] = pairs[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "color", args);
    public static void ColorTo(GameObject target, Hashtable args) => Launch(target, "color", args);

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        foreach (iTween running in target.GetComponents<iTween>())
            if (running.kind == kind)
            {
                running.kind = null;
                Destroy(running);
            }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.Begin();
    }

    void Begin()
    {
        Transform t = transform;
        switch (kind)
        {
            case "move":
                from = isLocal ? t.localPosition : t.position;
                to = Target("position", from);
                break;
            case "scale":
                from = t.localScale;
                to = Target("scale", from);
                break;
            case "rotate":
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                to = Target("rotation", from);
                for (int i = 0; i < 3; i++) from = Unwind(from, to);
                break;
            default:
                UIWidget widget = GetComponent<UIWidget>();
                fromColor = widget != null ? widget.color : Color.white;
                toColor = args.ContainsKey("color") ? (Color)args["color"] : fromColor;
                if (args.ContainsKey("alpha")) toColor.a = Convert.ToSingle(args["alpha"]);
                break;
        }
    }

    Vector3 Target(string key, Vector3 current)
    {
        Vector3 v = args.ContainsKey(key) ? (Vector3)args[key] : current;
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    // Takes the short way round for each angle.
    static Vector3 Unwind(Vector3 a, Vector3 b)
    {
        float Near(float x, float y) => x - y > 180 ? x - 360 : y - x > 180 ? x + 360 : x;
        return new Vector3(Near(a.x, b.x), Near(a.y, b.y), Near(a.z, b.z));
    }

    void Update()
    {
        if (kind == null) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float p = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
        Apply(p);
        if (p < 1) return;
        kind = null;
        Destroy(this);
        if (!args.ContainsKey("oncomplete")) return;
        GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        if (receiver) receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    void Apply(float p)
    {
        Transform t = transform;
        Vector3 v = p >= 1 ? to : Vector3.Lerp(from, to, p);
        switch (kind)
        {
            case "move":
                if (isLocal) t.localPosition = v; else t.position = v;
                break;
            case "scale":
                t.localScale = v;
                break;
            case "rotate":
                if (isLocal) t.localEulerAngles = v; else t.eulerAngles = v;
                break;
            default:
                UIWidget widget = GetComponent<UIWidget>();
                if (widget != null) widget.color = p >= 1 ? toColor : Color.Lerp(fromColor, toColor, p);
                break;
        }
    }
}
