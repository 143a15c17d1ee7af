// Stand-in for the iTween tweening plug-in: MoveTo, ScaleTo, PunchScale, RotateAdd, RotateTo and
// Hash. Each tween is a component on its object that waits "delay", then moves the value over
// "time" (on real time with "ignoretimescale"), ends on the exact value and sends "oncomplete" to
// "oncompletetarget" or its own object. Easing is linear; "looptype" loop and pingPong go on until
// the tween is stopped. A tween that starts stops the running tween of the same kind on the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, easeInQuint, easeOutQuint, easeInBack, easeOutBack, easeInOutBack }
    public enum LoopType { none, loop, pingPong }

    string kind;
    Hashtable args;
    float clock;
    bool running, stopped;
    Vector3 from, to;

    public static Hashtable Hash(params object[] pairs)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2) hash[pairs[i]] = pairs[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => Launch(target, "scale", Hash("scale", scale, "time", time));
    public static void PunchScale(GameObject target, Vector3 amount, float time) => Launch(target, "punch", Hash("amount", amount, "time", time));
    public static void RotateAdd(GameObject target, Vector3 amount, float time) => Launch(target, "rotate", Hash("amount", amount, "time", time));
    public static void RotateTo(GameObject target, Vector3 rotation, float time) => Launch(target, "rotate", Hash("rotation", rotation, "time", time));

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    float Arg(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    Vector3 Value
    {
        get => kind == "move" ? transform.position : kind == "rotate" ? transform.localEulerAngles : transform.localScale;
        set
        {
            if (kind == "move") transform.position = value;
            else if (kind == "rotate") transform.localEulerAngles = value;
            else transform.localScale = value;
        }
    }

    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.running && !other.stopped && other.kind == kind)
            {
                other.stopped = true;
                Destroy(other);
            }
        running = true;
        from = Value;
        if (args["amount"] is Vector3 amount) to = kind == "punch" ? from : from + amount;
        else if (args["scale"] is Vector3 scale) to = scale;
        else if (args["rotation"] is Vector3 rotation) to = rotation;
        else to = new Vector3(Arg("x", from.x), Arg("y", from.y), Arg("z", from.z));
    }

    void Update()
    {
        if (stopped) return;
        clock += Equals(args["ignoretimescale"], true) ? Time.unscaledDeltaTime : Time.deltaTime;
        float delay = Arg("delay", 0), time = Arg("time", 1);
        if (clock < delay) return;
        if (!running) Begin();
        float phase = time > 0 ? (clock - delay) / time : 1;
        object loop = args["looptype"];
        if (loop is LoopType l && l != LoopType.none)
        {
            float part = phase % 1;
            bool back = l == LoopType.pingPong && ((int)phase) % 2 == 1;
            Value = Vector3.Lerp(from, to, back ? 1 - part : part);
            return;
        }
        if (phase < 1)
        {
            Value = kind == "punch" ? from + (Vector3)args["amount"] * (float)Math.Sin(phase * Math.PI) : Vector3.Lerp(from, to, phase);
            return;
        }
        Value = to;
        stopped = true;
        Destroy(this);
        if (args["oncomplete"] is string message)
            ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message);
    }
}
