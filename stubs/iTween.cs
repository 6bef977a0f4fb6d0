// Stand-in for iTween, the tweening plug-in: a small working replacement written from the game's
// calls. MoveTo and RotateTo tween the axes named ("x", "y", "z") of the position or the angles,
// local ones when "islocal" is true, over "time" seconds after "delay" seconds, eased by
// "easetype". Then "oncomplete" is sent to "onCompleteTarget", or to the tweened object. The
// tweens advance in the host's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        linear,
        easeOutBack
    }

    internal static readonly List<iTween> running = new List<iTween>();
    GameObject target;
    Hashtable args;
    bool rotate, begun;
    float elapsed;
    Vector3 from;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        running.Add(new iTween { target = target, args = args });
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        running.Add(new iTween { target = target, args = args, rotate = true });
    }

    internal static void Advance(float deltaTime)
    {
        foreach (iTween tween in running.ToArray()) tween.Step(deltaTime);
    }

    void Step(float deltaTime)
    {
        elapsed += deltaTime;
        float delay = Given("delay", 0);
        if (elapsed < delay) return;
        if (!begun) from = Value;
        begun = true;
        float done = Math.Min(1, (elapsed - delay) / Given("time", 1));
        float eased = done;
        if (Equals(args["easetype"], EaseType.easeOutBack))
        {
            const float s = 1.70158f;
            eased = (done - 1) * (done - 1) * ((s + 1) * (done - 1) + s) + 1;
        }
        Vector3 now = Value;
        Value = new Vector3(Eased("x", from.x, now.x, eased), Eased("y", from.y, now.y, eased), Eased("z", from.z, now.z, eased));
        if (done < 1) return;
        running.Remove(this);
        if (args["oncomplete"] != null) ((GameObject)(args["onCompleteTarget"] ?? target)).SendMessage((string)args["oncomplete"]);
    }

    float Given(string key, float otherwise)
    {
        return args[key] == null ? otherwise : Convert.ToSingle(args[key]);
    }

    // The axis eased from start towards the value given for it, or as it is now when none is given.
    float Eased(string key, float start, float now, float eased)
    {
        return args[key] == null ? now : start + (Given(key, 0) - start) * eased;
    }

    Vector3 Value
    {
        get
        {
            bool local = Equals(args["islocal"], true);
            Transform t = target.transform;
            if (rotate) return local ? Transform.Normal(t.localEuler) : t.eulerAngles;
            return local ? t.localPosition : t.position;
        }
        set
        {
            bool local = Equals(args["islocal"], true);
            Transform t = target.transform;
            if (rotate && local) t.localEuler = value;
            else if (rotate) t.eulerAngles = value;
            else if (local) t.localPosition = value;
            else t.position = value;
        }
    }
}
