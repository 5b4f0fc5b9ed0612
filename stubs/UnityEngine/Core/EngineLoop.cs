// Stand-in for Unity's player loop: runs frames on a simulated clock and sends the Unity messages found by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameTime = 1f / 30f;
        public static event Action FixedStep;
        public static event Action FrameUpdate;
        public static Action<string> LogSink = line => Console.Out.WriteLine(line);

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<(Object obj, double due)> s_PendingDestroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static float s_FixedAccumulator;

        public static void Frame() => Frame(FrameTime);

        public static void Frame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            SceneManager.ProcessPending();
            RunPendingStarts();

            s_FixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.AdvanceFixed();
                Time.s_InFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Raise(FixedStep);
                    Coroutines.Resume(Coroutines.WaitKind.FixedUpdate);
                }
                finally { Time.s_InFixedStep = false; }
            }

            Broadcast("Update");
            Raise(FrameUpdate);
            Coroutines.Resume(Coroutines.WaitKind.Frame);
            Invoker.Run();
            Broadcast("LateUpdate");
            Coroutines.Resume(Coroutines.WaitKind.EndOfFrame);
            RunPendingDestroys();
            Input.EndFrame();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            RunFrames(Math.Max(frames, 0));
        }

        public static void Reset()
        {
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null) DestroyNow(go);
            s_GameObjects.Clear();
            s_Components.Clear();
            s_PendingDestroys.Clear();
            s_FixedAccumulator = 0f;
            Coroutines.Clear();
            Invoker.Clear();
            SceneManager.ResetAll();
            Resources.ClearCache();
            Time.ResetClock();
            Input.ResetAll();
            Application.QuitRequested = false;
            Application.LastOpenedURL = null;
        }

        internal static void Log(string line) => LogSink?.Invoke(line);

        // Each handler runs on its own; an exception is logged, as Unity logs exceptions thrown from its callbacks.
        private static void Raise(Action handlers)
        {
            if (handlers is null) return;
            foreach (Action h in handlers.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- lifecycle ----

        private static void RunPendingStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (var c in s_Components.ToArray())
                {
                    if (c.m_Started || !c.m_Awoken || c.m_Destroyed || !c.IsEnabledForMessages || !c.m_GameObject.IsLive) continue;
                    c.m_Started = true;
                    any = true;
                    SendMessageTo(c, "Start");
                }
                if (!any) break;
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var c in s_Components.ToArray())
            {
                if (!c.m_Started || c.m_Destroyed || !c.IsEnabledForMessages || !c.m_GameObject.IsLive) continue;
                SendMessageTo(c, message);
            }
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                SendMessageTo(c, "Awake");
            }
            if (!c.m_Destroyed && c.IsEnabledForMessages && c.m_GameObject.IsLive)
            {
                SendMessageTo(c, "OnEnable");
                // As Unity does, a behaviour is queued for Start once enabled: one made in another's Awake starts first.
                int queued = c.m_Started ? -1 : s_Components.FindIndex(x => ReferenceEquals(x, c));
                if (queued >= 0) { s_Components.RemoveAt(queued); s_Components.Add(c); }
            }
        }

        // Called when a GameObject (and its subtree) starts or stops being live (active in hierarchy, in a scene).
        internal static void HierarchyLiveChanged(GameObject root, bool nowLive)
        {
            foreach (var go in root.ActiveSubtree().ToArray())
            {
                if (nowLive)
                {
                    if (!go.IsLive) continue;
                    foreach (var c in go.m_Components.ToArray())
                    {
                        if (c.m_Destroyed || c is Transform) continue;
                        if (!go.IsLive) break;
                        AwakeAndEnable(c);
                    }
                }
                else
                {
                    foreach (var c in go.m_Components.ToArray())
                    {
                        if (c.m_Destroyed || c is Transform || !c.m_Awoken) continue;
                        if (c.IsEnabledForMessages) SendMessageTo(c, "OnDisable");
                        if (c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
                    }
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay) => s_PendingDestroys.Add((obj, Time.Exact + delay));

        private static void RunPendingDestroys()
        {
            if (s_PendingDestroys.Count == 0) return;
            double now = Time.Exact;
            var due = s_PendingDestroys.Where(p => Time.Reached(p.due, now)).ToList();
            s_PendingDestroys.RemoveAll(p => Time.Reached(p.due, now));
            foreach (var p in due) DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var all = go.SelfAndDescendants(true).ToArray();
                if (go.IsLive) HierarchyLiveChanged(go, false);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (!c.m_Destroyed && !(c is Transform)) DestroyComponent(c, false);
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                foreach (var g in all)
                {
                    g.m_Destroyed = true;
                    g.m_Transform.m_Destroyed = true;
                    s_GameObjects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.m_GameObject is not null && c.m_GameObject.IsLive);
            }
            else
            {
                // Any other Object is only flagged as destroyed and gets no OnDestroy message,
                // whereas Unity sends OnDestroy to a destroyed ScriptableObject.
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool sendDisable)
        {
            if (sendDisable && c.m_Awoken && c.IsEnabledForMessages) SendMessageTo(c, "OnDisable");
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, _ => true);
                Invoker.Cancel(mb, null);
            }
            if (c.m_Awoken) SendMessageTo(c, "OnDestroy");
            c.m_Destroyed = true;
            // By identity, as the engine does: game classes override Equals (CharBaseController, FightingBaseController).
            c.m_GameObject?.m_Components.RemoveAll(x => ReferenceEquals(x, c));
            s_Components.RemoveAll(x => ReferenceEquals(x, c));
        }

        // ---- messages by reflection ----

        // A method of this name (any access, declared anywhere in the class chain) taking paramCount parameters.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Methods.TryGetValue(key, out var cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t is not null && found is null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // Sends a parameterless message; exceptions are logged as Unity does, not thrown.
        internal static bool SendMessageTo(Object target, string message, object arg = null, bool withArg = false)
        {
            var m = FindMethod(target.GetType(), message, withArg ? 1 : 0);
            if (m is null) return false;
            Invoke(target, m, withArg ? new[] { arg } : null);
            return true;
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }

        internal static void SendByName(GameObject[] objects, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in objects)
            {
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !(c is Behaviour)) continue;
                    var m = value is not null ? FindMethod(c.GetType(), methodName, 1) : null;
                    if (m is not null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
                    if (m is not null) { Invoke(c, m, new[] { value }); received = true; continue; }
                    m = FindMethod(c.GetType(), methodName, 0);
                    if (m is null && value is null)
                    {
                        m = FindMethod(c.GetType(), methodName, 1);
                        if (m is not null) { Invoke(c, m, new object[] { null }); received = true; continue; }
                    }
                    if (m is not null) { Invoke(c, m, null); received = true; }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }
}
