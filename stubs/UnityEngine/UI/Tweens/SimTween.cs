// Stand-in helper for the tween assets (LeanTween, iTween) and Graphic cross-fades: runs each tween on the
// simulated clock (EngineLoop.FrameUpdate), drives its value and completes it at its time.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal class SimTween
    {
        private static readonly List<SimTween> running = new List<SimTween>();

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.FrameUpdate += TickAll;
        }

        internal Object owner;                 // the tween ends silently once this is destroyed
        internal float time;
        internal float delay;
        internal bool ignoreTimeScale;
        internal Func<float, float> ease = r => r;
        internal Action begin;                 // reads the start value when the tween starts
        internal Action<float> apply;          // drives the value for an eased ratio
        internal Action complete;
        internal object tag;                   // which asset started it
        private float passed;
        private bool started;
        private bool stopped;

        internal SimTween(Object owner, float time, Action begin, Action<float> apply)
        {
            this.owner = owner;
            this.time = time;
            this.begin = begin;
            this.apply = apply;
            running.Add(this);
        }

        internal void Stop()
        {
            stopped = true;
        }

        internal static void StopAll(Func<SimTween, bool> match)
        {
            foreach (var t in running) if (match(t)) t.stopped = true;
        }

        private static void TickAll()
        {
            foreach (var t in running.ToArray())
            {
                if (t.stopped || t.owner == null || !t.Tick()) { t.stopped = true; running.Remove(t); }
            }
        }

        // false once done
        private bool Tick()
        {
            float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return true;
                dt = -delay;
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                begin?.Invoke();
            }
            passed += dt;
            float r = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
            apply?.Invoke(r >= 1f ? 1f : ease(r));
            if (r < 1f) return true;
            complete?.Invoke();
            return false;
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        internal static float EaseOutBack(float r)
        {
            const float s = 1.70158f;
            r -= 1f;
            return r * r * ((s + 1f) * r + s) + 1f;
        }

        internal static float EaseOutExpo(float r) { return 1f - Mathf.Pow(2f, -10f * r); }

        internal static float EaseOutQuint(float r) { return 1f - Mathf.Pow(1f - r, 5f); }

        internal static float EaseOutElastic(float r)
        {
            const float p = 0.3f;
            return Mathf.Pow(2f, -10f * r) * Mathf.Sin((r - p / 4f) * (2f * Mathf.PI) / p) + 1f;
        }
    }
}
