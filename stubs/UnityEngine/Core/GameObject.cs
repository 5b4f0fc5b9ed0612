// Stand-in for Unity's GameObject: components, active state, layer, tag, scene membership and name-based messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;     // null for assets (prefab placeholders)
        internal bool m_IsAsset;
        private int m_Layer;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asAsset, bool active = true)
        {
            this.name = name;
            m_ActiveSelf = active;
            m_IsAsset = asAsset;
            if (!asAsset) m_Scene = SceneManager.SceneForNewObjects();
            // Every object gets a RectTransform, even one that is not part of a UI. Unity gives an
            // ordinary GameObject a plain Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.s_GameObjects.Add(this);
        }

        // Active in hierarchy and part of a scene (not an asset): gets messages.
        internal bool IsLive => !m_Destroyed && !m_IsAsset && activeInHierarchy;

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t is not null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        /// <summary>
        /// Any int is stored as it is. Unity accepts only layers 0 to 31 and reports an error for
        /// any other value.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }

        /// <summary>
        /// Any non-null string is stored with no check that such a tag is defined. Unity rejects a
        /// tag that is not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }

        public bool CompareTag(string tag) => m_Tag == tag;

        public Scene scene => new Scene(m_Scene);

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool wasLive = IsLive;
            m_ActiveSelf = value;
            if (IsLive != wasLive) EngineLoop.HierarchyLiveChanged(this, !wasLive);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t is not null && GetComponent(t) is null) AddComponent(t);
            Component.s_Constructing = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(componentType, true); }
            finally { Component.s_Constructing = null; }
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.s_Components.Add(c);
            if (IsLive) EngineLoop.AwakeAndEnable(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var go in SelfAndDescendants(includeInactive))
            {
                var c = go.GetComponent(type);
                if (c is not null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
            {
                var go = t.m_GameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                var c = go.GetComponent(type);
                if (c is not null) return c;
            }
            return null;
        }

        // Depth-first, self first; inactive objects (and everything under them) skipped unless includeInactive.
        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive) =>
            m_Destroyed || (!includeInactive && !activeInHierarchy) ? Enumerable.Empty<GameObject>() : Subtree(includeInactive);

        // This object and the descendants reached through active children (the part whose live state follows this one).
        internal IEnumerable<GameObject> ActiveSubtree() => Subtree(false);

        private IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                var children = go.m_Transform.m_Children;
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    var child = children[i].m_GameObject;
                    if (!child.m_Destroyed && (includeInactive || child.m_ActiveSelf)) stack.Push(child);
                }
            }
        }

        // ---- messages by name ----

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            EngineLoop.SendByName(new[] { this }, methodName, value, options);

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) =>
            EngineLoop.SendByName(SelfAndDescendants(false).ToArray(), methodName, parameter, options);

        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            var list = new List<GameObject>();
            for (Transform t = m_Transform; t is not null; t = t.m_Parent) list.Add(t.m_GameObject);
            EngineLoop.SendByName(list.ToArray(), methodName, value, options);
        }

        // ---- static finding ----

        // Finds an active GameObject by name, or by path "A/B/C" (a leading "/" anchors at a root).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            var segments = parts.Where(p => p.Length > 0).ToArray();
            foreach (var go in EngineLoop.s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || !go.IsLive || go.name != segments[segments.Length - 1]) continue;
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = segments.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t is not null && t.m_GameObject.name == segments[i];
                }
                if (ok && rooted && t.m_Parent is not null) ok = false;
                if (ok) return go;
            }
            return null;
        }

    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
