// Stand-in for Unity's coroutines and yield instructions: resumed by EngineLoop on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double m_Until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            // The deadline is fixed here at construction, so setting waitTime later has no effect
            // and a reused instance stays finished, unlike Unity, which takes the deadline from
            // waitTime at the first keepWaiting check and resets it once the wait ends.
            m_Until = Time.ExactRealtime + time;
        }
        public override bool keepWaiting => !Time.Reached(m_Until, Time.ExactRealtime);
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        public bool isDone => m_IsDone;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// This is a plain event, so a handler added after Complete has run is never called, unlike
        /// Unity, which calls a handler added to an operation that is already done straight away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Coroutines.WaitKind m_Kind;
        internal object m_WaitOn;
        internal double m_ResumeTime;
        internal int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine() { }
    }

    // Runs every started coroutine; EngineLoop resumes them in the right phase of each frame.
    internal static class Coroutines
    {
        internal enum WaitKind { Frame, FixedUpdate, EndOfFrame }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine is null) return null;
            if (Object.IsNull(owner) || !owner.gameObject.IsLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner?.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in s_Running.ToArray())
                if (ReferenceEquals(c.m_Owner, owner) && match(c)) Finish(c);
        }

        internal static void Clear()
        {
            foreach (var c in s_Running) c.m_Done = true;
            s_Running.Clear();
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Running.Remove(c);
        }

        internal static void Resume(WaitKind phase)
        {
            foreach (var c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                if (Object.IsNull(c.m_Owner) || !c.m_Owner.gameObject.IsLive) { Finish(c); continue; }
                if (c.m_Kind != phase) continue;
                if (ReadyToResume(c, phase)) Step(c);
            }
        }

        private static bool ReadyToResume(Coroutine c, WaitKind phase)
        {
            if (phase != WaitKind.Frame) return true;
            if (Time.frameCount <= c.m_YieldFrame) return false;
            switch (c.m_WaitOn)
            {
                case null: return true;
                case WaitForSeconds _: return Time.Reached(c.m_ResumeTime, Time.Exact);
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }

        // Runs the coroutine until its next yield (nested enumerators run inline) and records what it waits for.
        private static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { Finish(c); return; }
                var top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                c.m_WaitOn = y;
                c.m_YieldFrame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w:
                        c.m_Kind = WaitKind.Frame;
                        c.m_ResumeTime = Time.Exact + w.m_Seconds;
                        return;
                    case WaitForFixedUpdate _:
                        c.m_Kind = WaitKind.FixedUpdate;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_Kind = WaitKind.EndOfFrame;
                        return;
                    case CustomYieldInstruction _:
                    case Coroutine _:
                    case AsyncOperation _:
                        c.m_Kind = WaitKind.Frame;
                        return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    default:
                        c.m_Kind = WaitKind.Frame;
                        return;
                }
            }
        }
    }

    // MonoBehaviour.Invoke / InvokeRepeating timers on scaled time.
    internal static class Invoker
    {
        private sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Repeat;
            public bool Cancelled;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat) =>
            s_Entries.Add(new Entry { Owner = owner, Method = method, Due = Time.Exact + time, Repeat = repeat });

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in s_Entries.Where(e => ReferenceEquals(e.Owner, owner) && (method is null || e.Method == method)).ToArray())
            {
                e.Cancelled = true;
                s_Entries.Remove(e);
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_Entries.Any(e => ReferenceEquals(e.Owner, owner) && (method is null || e.Method == method));

        internal static void Clear() => s_Entries.Clear();

        internal static void Run()
        {
            foreach (var e in s_Entries.ToArray())
            {
                if (e.Cancelled || !Time.Reached(e.Due, Time.Exact)) continue;
                if (Object.IsNull(e.Owner)) { s_Entries.Remove(e); continue; }
                if (e.Repeat > 0f) e.Due += e.Repeat;
                else s_Entries.Remove(e);
                if (!e.Owner.gameObject.IsLive) continue;
                if (!EngineLoop.SendMessageTo(e.Owner, e.Method))
                    Debug.LogError($"Trying to Invoke method: {e.Owner.GetType().Name}.{e.Method} couldn't be called.");
            }
        }
    }
}
