// Stand-in for the LeanTween asset: each tween runs on the simulated clock, drives its value and calls its
// completion at its time; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween : MonoBehaviour
{
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        float from = 1f;
        return new LTDescr(rectTrans, time,
            () => { var g = rectTrans.GetComponent<Graphic>(); from = g != null ? g.color.a : 1f; },
            r =>
            {
                foreach (var g in rectTrans.GetComponentsInChildren<Graphic>(true))
                {
                    var c = g.color;
                    c.a = SimTween.Lerp(from, to, r);
                    g.color = c;
                }
            });
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        var from = Color.white;
        return new LTDescr(rectTrans, time,
            () => { var g = rectTrans.GetComponent<Graphic>(); if (g != null) from = g.color; },
            r =>
            {
                foreach (var g in rectTrans.GetComponentsInChildren<Graphic>(true)) g.color = SimTween.Lerp(from, to, r);
            });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        var t = gameObject.transform;
        return new LTDescr(gameObject, time, () => from = t.localPosition.x,
            r => { var p = t.localPosition; p.x = SimTween.Lerp(from, to, r); t.localPosition = p; });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        var t = gameObject.transform;
        return new LTDescr(gameObject, time, () => from = t.localPosition.y,
            r => { var p = t.localPosition; p.y = SimTween.Lerp(from, to, r); t.localPosition = p; });
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        float from = 0f;
        return new LTDescr(rectTrans, time, () => from = rectTrans.anchoredPosition.y,
            r => { var p = rectTrans.anchoredPosition; p.y = SimTween.Lerp(from, to, r); rectTrans.anchoredPosition = p; });
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        var from = Vector3.one;
        return new LTDescr(rectTrans, time, () => from = rectTrans.localScale,
            r => rectTrans.localScale = SimTween.Lerp(from, to, r));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return new LTDescr(gameObject, time, null, r => callOnUpdate(SimTween.Lerp(from, to, r)));
    }
}

public class LTDescr
{
    private readonly SimTween tween;

    internal LTDescr(UnityEngine.Object owner, float time, Action begin, Action<float> apply)
    {
        tween = new SimTween(owner, time, begin, apply);
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        tween.complete = onComplete;
        return this;
    }

    public LTDescr setEaseOutBack()
    {
        tween.ease = SimTween.EaseOutBack;
        return this;
    }
}
