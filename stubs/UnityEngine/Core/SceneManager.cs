// Stand-in for Unity's SceneManager: a scene loaded by name is a new scene holding one GameObject (named like the
// scene) carrying the scene's MonoBehaviour class, its serialized fields filled with blank placeholders, and the
// objects its code finds by name as blank placeholders listed in the scene's view file Resources/Scenes/<name>.scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        private static int s_NextHandle;
        public readonly int Handle = ++s_NextHandle;
        public string Name;
        public bool IsLoaded = true;
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name => m_Data?.Name;
        public bool isLoaded => m_Data is not null && m_Data.IsLoaded;
        public int handle => m_Data?.Handle ?? 0;

        public GameObject[] GetRootGameObjects()
        {
            var data = m_Data;
            return EngineLoop.s_GameObjects.Where(go => !go.m_Destroyed && go.m_Scene == data && go.m_Transform.m_Parent is null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        private sealed class PendingOp
        {
            public bool Unload;
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;   // null for LoadScene (done at the next frame's start)
        }

        private static readonly List<SceneData> s_Loaded = new List<SceneData>();
        private static readonly List<PendingOp> s_Pending = new List<PendingOp>();
        private static SceneData s_Active;
        private static SceneData s_DontDestroy;
        private static SceneData s_Loading;

        // Stand-in only: scene name -> the MonoBehaviour type the scene carries (default: the project type named like the scene).
        public static Func<string, Type> SceneTypeResolver = name => SceneFiller.FindProjectBehaviour(name);

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => s_Loaded.Count;

        public static Scene GetActiveScene() => new Scene(s_Active ?? SceneForNewObjects());

        public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index]);

        public static Scene GetSceneByName(string name) => new Scene(s_Loaded.FirstOrDefault(s => s.Name == name));

        // Loads at the start of the next EngineLoop frame, as Unity does.
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) =>
            s_Pending.Add(new PendingOp { Name = sceneName, Mode = mode });

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// A scene that cannot be loaded still gets an operation here, and it completes once Load
        /// logs its error. Unity's LoadSceneAsync instead logs the error and returns null at once.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add(new PendingOp { Name = sceneName, Mode = mode, Operation = op });
            return op;
        }

        /// <summary>
        /// Unloading the last loaded scene is allowed in this stub, unlike Unity, which refuses.
        /// Afterwards there is no active scene until SceneForNewObjects makes an "Untitled" one.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!s_Loaded.Any(s => s.Name == sceneName) && !s_Pending.Any(p => !p.Unload && p.Name == sceneName))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(new PendingOp { Unload = true, Name = sceneName, Operation = op });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        // ---- driven by EngineLoop ----

        // The scene new GameObjects go to: the scene being built, else the active scene, else a default scene.
        internal static SceneData SceneForNewObjects()
        {
            if (s_Loading is not null) return s_Loading;
            if (s_Active is null)
            {
                s_Active = new SceneData { Name = "Untitled" };
                s_Loaded.Add(s_Active);
            }
            return s_Active;
        }

        internal static void MoveToDontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Object.IsNull(go) || go.m_IsAsset) return;
            if (go.m_Transform.m_Parent is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            s_DontDestroy ??= new SceneData { Name = "DontDestroyOnLoad" };
            foreach (var g in go.SelfAndDescendants(true)) g.m_Scene = s_DontDestroy;
        }

        // Runs the operations queued before this frame (those queued while loading wait for the next frame).
        internal static void ProcessPending()
        {
            int count = s_Pending.Count;
            for (int n = 0; n < count && s_Pending.Count > 0; n++)
            {
                var p = s_Pending[0];
                if (p.Unload)
                {
                    s_Pending.RemoveAt(0);
                    var data = s_Loaded.FirstOrDefault(s => s.Name == p.Name);
                    if (data is not null) Unload(data);
                    p.Operation.Complete();
                    continue;
                }
                if (p.Operation is not null)
                {
                    // Progress jumps to 0.9 in a single frame, and the load follows at the next
                    // frame if activation is allowed. In Unity, progress climbs over however many
                    // frames loading takes.
                    if (p.Operation.progress < 0.9f)
                    {
                        p.Operation.progress = 0.9f;
                        return;
                    }
                    if (!p.Operation.allowSceneActivation) return;
                }
                s_Pending.RemoveAt(0);
                Load(p.Name, p.Mode);
                p.Operation?.Complete();
            }
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            Type type = SceneTypeResolver?.Invoke(name);
            if (type is null)
            {
                SceneFiller.ForgetTypes();
                type = SceneTypeResolver?.Invoke(name);
            }
            if (type is null)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            var old = s_Active;
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_Loaded.ToArray()) Unload(s);
            var data = new SceneData { Name = name };
            s_Loaded.Add(data);
            if (mode == LoadSceneMode.Single || s_Active is null)
                s_Active = data;
            GameObject root;
            s_Loading = data;
            try
            {
                root = new GameObject(name, false, false);
                // The scene's objects that its code finds by name, as its view file lists them (blank placeholders).
                string[] view = Resources.ReadView("Scenes/" + name);
                if (view is not null) SceneFiller.ApplyView(root, view);
                SceneFiller.Fill(root.AddComponent(type), root);
            }
            finally { s_Loading = null; }
            root.SetActive(true);
            if (s_Active != old) activeSceneChanged?.Invoke(new Scene(old), new Scene(s_Active));
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        private static void Unload(SceneData data)
        {
            foreach (var go in new Scene(data).GetRootGameObjects()) EngineLoop.DestroyNow(go);
            data.IsLoaded = false;
            s_Loaded.Remove(data);
            if (s_Active == data) s_Active = s_Loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(data));
        }

        internal static void ResetAll()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = null;
            s_DontDestroy = null;
            s_Loading = null;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
