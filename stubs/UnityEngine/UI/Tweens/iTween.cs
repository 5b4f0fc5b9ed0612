// Stand-in for the iTween asset: MoveBy, ShakeRotation and ValueTo run on the simulated clock; "onupdate" and
// "oncomplete" are sent by name (SendMessage) to their target, as iTween does. Nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo, easeOutQuint, easeOutElastic }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(args.Length / 2);
        // An odd argument count drops the last key here; iTween logs an error and returns null
        // instead.
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    // Moves by x/y/z over time, a step each frame (so other movement of the object adds up); space defaults to Self.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        args = Clean(args);
        var amount = new Vector3(GetFloat(args, "x", 0f), GetFloat(args, "y", 0f), GetFloat(args, "z", 0f));
        bool world = args["space"] is Space space && space == Space.World;
        var t = target.transform;
        var done = Vector3.zero;
        Start(target, args, null, r =>
        {
            var now = amount * r;
            var step = now - done;
            done = now;
            t.position += world ? step : t.rotation * step;
        });
    }

    // Shakes the local rotation by up to x/y/z degrees, fading out over time, then restores it.
    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        args = Clean(args);
        var amount = new Vector3(GetFloat(args, "x", 0f), GetFloat(args, "y", 0f), GetFloat(args, "z", 0f));
        var t = target.transform;
        var start = Quaternion.identity;
        args["easetype"] = EaseType.linear;
        Start(target, args, () => start = t.localRotation, r =>
        {
            float k = 1f - r;
            t.localRotation = start * Quaternion.Euler(
                UnityEngine.Random.Range(-amount.x, amount.x) * k,
                UnityEngine.Random.Range(-amount.y, amount.y) * k,
                UnityEngine.Random.Range(-amount.z, amount.z) * k);
        });
    }

    // Sends the value going from "from" to "to" to the "onupdate" method each frame.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = Clean(args);
        // A missing from, to or onupdate falls back to 0 or sends nothing here, and only float
        // values are handled; iTween logs an error and starts no tween without them.
        float from = GetFloat(args, "from", 0f), to = GetFloat(args, "to", 0f);
        var name = args["onupdate"] as string;
        var receiver = args["onupdatetarget"] as GameObject ?? target;
        Start(target, args, null, r =>
        {
            if (name != null && receiver != null) receiver.SendMessage(name, from + (to - from) * r, SendMessageOptions.DontRequireReceiver);
        });
    }

    // Stops every running iTween.
    public static void Stop()
    {
        SimTween.StopAll(t => t.tag == (object)typeof(iTween));
    }

    // Stops the iTweens running on the target.
    public static void Stop(GameObject target)
    {
        SimTween.StopAll(t => t.tag == (object)typeof(iTween) && t.owner == target);
    }

    private static void Start(GameObject target, Hashtable args, Action begin, Action<float> apply)
    {
        var tween = new SimTween(target, GetFloat(args, "time", 1f), begin, apply) { tag = typeof(iTween) };
        tween.delay = GetFloat(args, "delay", 0f);
        tween.ease = Ease(args["easetype"] is EaseType e ? e : EaseType.easeOutExpo);
        var onComplete = args["oncomplete"] as string;
        if (onComplete != null)
        {
            var receiver = args["oncompletetarget"] as GameObject ?? target;
            var param = args["oncompleteparams"];
            tween.complete = () =>
            {
                if (receiver == null) return;
                if (param != null) receiver.SendMessage(onComplete, param, SendMessageOptions.DontRequireReceiver);
                else receiver.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
            };
        }
    }

    private static Func<float, float> Ease(EaseType ease)
    {
        switch (ease)
        {
            case EaseType.easeOutQuint: return SimTween.EaseOutQuint;
            case EaseType.easeOutElastic: return SimTween.EaseOutElastic;
            case EaseType.easeOutExpo: return SimTween.EaseOutExpo;
            default: return r => r;
        }
    }

    private static Hashtable Clean(Hashtable args)
    {
        var clean = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) clean[e.Key] = e.Value;
        return clean;
    }

    private static float GetFloat(Hashtable args, string key, float fallback)
    {
        return args[key] == null ? fallback : Convert.ToSingle(args[key]);
    }
}
