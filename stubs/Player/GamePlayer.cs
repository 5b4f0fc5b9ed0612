// The host's part (stands in for the Unity player): loads a scene by name the way Unity would,
// runs frames on the stand-in's simulated clock and carries out typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenvodor.XQuestARPG1.Common;

namespace XQuestARPG1.Player
{
    public class GamePlayer
    {
        public const string StartScene = "SplashScene";
        public const string GameAssembly = "XQuestARPG1";
        readonly TextWriter output;
        static Dictionary<string, Type> sceneTypes;

        public GamePlayer(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Resets the engine stand-in and loads the first scene, as Unity does when the game starts.</summary>
        public void Start(string sceneName)
        {
            EngineLoop.Reset();
            EngineLoop.LogSink = line => output.WriteLine(line);
            SceneManager.SceneTypeResolver = ResolveSceneType;
            SceneManager.activeSceneChanged += (previous, next) => output.WriteLine("[scene] " + next.name);
            // A new process: the game's context is loaded afresh from the data folder.
            XQContext.IsInitialized = false;
            XQContext.Slot = null;
            XQContext.ScenesStack = new Zenvodor.XQuestARPG1.Utilities.StackList<string>();
            if (sceneName != StartScene && sceneName != "MainMenuScene")
            {
                // Started past the menus: the game as the main menu's Continue leaves it, on the newest saved slot
                // (GameSlots keeps its list newest first), with the main menu on the scenes' stack to go back to.
                XQContext.Initialize();
                XQContext.ScenesStack.Push("MainMenuScene");
                if (XQContext.Slots.SavedSlotsInfos.Count > 0)
                    XQContext.LoadSavedSlot(XQContext.Slots.SavedSlotsInfos[0]);
            }
            SceneManager.LoadScene(sceneName);
            EngineLoop.Frame();
        }

        /// <summary>The scene's class: the MonoBehaviour named like the scene, else the location scene whose SceneLocationId is the name.</summary>
        public static Type ResolveSceneType(string sceneName)
        {
            if (sceneTypes == null)
            {
                sceneTypes = new Dictionary<string, Type>(StringComparer.Ordinal);
                foreach (Type type in Assembly.Load(GameAssembly).GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    PropertyInfo locationId = type.GetProperty("SceneLocationId");
                    if (locationId != null && locationId.GetGetMethod() != null)
                    {
                        object scene = RuntimeHelpers.GetUninitializedObject(type);
                        // A location claimed twice (TestGameScene plays any of them) goes to the class named after it.
                        if (locationId.GetValue(scene) is string id && (!sceneTypes.ContainsKey(id) || NamedAfter(type, id)))
                            sceneTypes[id] = type;
                    }
                    sceneTypes[type.Name] = type;
                }
            }
            return sceneTypes.TryGetValue(sceneName, out Type found) ? found : null;
        }

        static bool NamedAfter(Type type, string id) =>
            type.Name.Replace("_", "").StartsWith(id.Replace("_", ""), StringComparison.OrdinalIgnoreCase);

        /// <summary>Carries out one typed command; false when the player should stop.</summary>
        public bool Execute(string line)
        {
            line = line ?? "quit";
            if (line.IndexOf('#') >= 0)
                line = line.Substring(0, line.IndexOf('#'));   // a comment
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            string rest(int from) => string.Join(" ", words.Skip(from));
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "frames":
                        EngineLoop.RunFrames(int.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "wait":
                        EngineLoop.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        Walk((go, depth) => { string ui = Describe(go); if (ui != null) output.WriteLine(PathOf(go) + ui); });
                        break;
                    case "tree":
                        Walk((go, depth) => output.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (inactive)")
                            + (go.transform.position == Vector3.zero ? "" : " @" + go.transform.position) + " ["
                            + string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)) + "]"), true);
                        break;
                    case "click":
                        Button button = FindActive<Button>(rest(1));
                        // Unity delivers a click through the EventSystem, so a button covered by
                        // other UI or with no raycast target never gets it; here onClick is
                        // invoked directly, and only interactable is checked.
                        if (button.interactable)
                            button.onClick.Invoke();
                        else
                            output.WriteLine("not interactable: " + rest(1));
                        break;
                    case "call":
                        Call(words[1], words[2], words.Skip(3).ToArray());
                        break;
                    case "type":
                        // Setting InputField.text fires onValueChanged, as in Unity, but typing
                        // and then leaving the field would also fire onEndEdit, which never runs
                        // here.
                        FindActive<InputField>(words[1]).text = rest(2);
                        break;
                    case "toggle":
                        FindActive<Toggle>(words[1]).isOn = words[2] == "on";
                        break;
                    case "axis":
                        Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                        break;
                    case "key":
                        Input.SetButton(words[1], words[2] == "down");
                        break;
                    case "move":
                        FindObject(words[1]).transform.position = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture),
                            float.Parse(words[3], CultureInfo.InvariantCulture), float.Parse(words[4], CultureInfo.InvariantCulture));
                        break;
                    default:
                        output.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is PlayerException || e is FormatException || e is IndexOutOfRangeException)
            {
                output.WriteLine(e is IndexOutOfRangeException ? "missing argument: " + line : e.Message);
            }
            catch (Exception e)
            {
                // As Unity does, an exception in the game's handler is logged and the game goes on.
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            return !Application.QuitRequested;
        }

        void Walk(Action<GameObject, int> visit, bool includeInactive = false)
        {
            void Visit(Transform t, int depth)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    return;
                visit(t.gameObject, depth);
                for (int i = 0; i < t.childCount; i++)
                    Visit(t.GetChild(i), depth + 1);
            }
            for (int i = 0; i < SceneManager.sceneCount; i++)
                foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                    Visit(root.transform, 0);
        }

        static string Describe(GameObject go)
        {
            string text = go.GetComponent<Text>() != null ? " \"" + go.GetComponent<Text>().text + "\"" : "";
            if (go.GetComponent<Button>() != null)
                return " [button" + (go.GetComponent<Button>().interactable ? "" : ", disabled") + "]" + text;
            if (go.GetComponent<Toggle>() != null)
                return " [toggle " + (go.GetComponent<Toggle>().isOn ? "on" : "off") + "]" + text;
            if (go.GetComponent<InputField>() != null)
                return " [input \"" + go.GetComponent<InputField>().text + "\"]";
            return text.Length > 3 ? text : null;
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }

        T FindActive<T>(string name) where T : Component
        {
            return FindObject(name, go => go.GetComponent<T>() != null)?.GetComponent<T>()
                ?? throw new PlayerException("no active " + typeof(T).Name + " named " + name);
        }

        // NAME, or NAME[N] for the Nth (from 0) active object of that name; `scene` is the active scene's object.
        GameObject FindObject(string name, Func<GameObject, bool> wanted = null)
        {
            if (name == "scene")
                name = SceneManager.GetActiveScene().name;
            int index = 0, bracket = name.LastIndexOf('[');
            if (bracket > 0 && name.EndsWith("]") && int.TryParse(name.Substring(bracket + 1, name.Length - bracket - 2), out index))
                name = name.Substring(0, bracket);
            List<GameObject> found = new List<GameObject>();
            Walk((go, depth) => { if (go.name == name && (wanted == null || wanted(go))) found.Add(go); });
            return index < found.Count ? found[index] : wanted != null ? null : throw new PlayerException("no active GameObject named " + name);
        }

        void Call(string objectName, string methodName, string[] args)
        {
            bool HasMethod(GameObject go) => go.GetComponents<Component>().Any(c => c.GetType().GetMethods().Any(m => m.Name == methodName));
            foreach (Component component in (FindObject(objectName, HasMethod) ?? FindObject(objectName)).GetComponents<Component>())
            {
                MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method == null)
                    continue;
                object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                object result = method.Invoke(component, values);
                if (result is System.Collections.IEnumerator routine && component is MonoBehaviour behaviour)
                    behaviour.StartCoroutine(routine);
                return;
            }
            throw new PlayerException("no public method " + methodName + " with " + args.Length + " arguments on " + objectName);
        }

        object Convert(string value, Type type)
        {
            if (value == "null" && !type.IsValueType)
                return null;
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            if (type == typeof(GameObject))
                return FindObject(value);
            if (typeof(Component).IsAssignableFrom(type))
                return FindObject(value, go => go.GetComponent(type) != null)?.GetComponent(type) ?? throw new PlayerException("no active " + type.Name + " named " + value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        class PlayerException : Exception
        {
            public PlayerException(string message) : base(message) { }
        }
    }
}
