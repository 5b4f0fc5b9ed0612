// Stand-in for scene and prefab data (not shipped): fills serialized fields the way a scene of blank placeholders would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneFiller
    {
        private static readonly Assembly s_StandIn = typeof(Object).Assembly;
        private static Dictionary<string, Type> s_ProjectBehaviours;
        // The objects a view made by path (Win/btnClose): a field named like one of them, below its component, holds it.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, object> s_ViewMade = new();

        // Project (non stand-in) MonoBehaviour type with exactly this name, or null.
        internal static Type FindProjectBehaviour(string name)
        {
            if (s_ProjectBehaviours is null)
            {
                var map = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm == s_StandIn || asm.IsDynamic) continue;
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t is not null).ToArray(); }
                    foreach (var t in types)
                        if (!t.IsAbstract && !t.IsGenericTypeDefinition && typeof(MonoBehaviour).IsAssignableFrom(t) && !map.ContainsKey(t.Name))
                            map[t.Name] = t;
                }
                s_ProjectBehaviours = map;
            }
            return s_ProjectBehaviours.TryGetValue(name, out var found) ? found : null;
        }

        // Assemblies may load late (tests, the player): forget the type map so the next lookup sees them.
        internal static void ForgetTypes() => s_ProjectBehaviours = null;

        // A prefab placeholder: an asset GameObject (in no scene, never updated) carrying the project
        // MonoBehaviour named like it, if any, with serialized fields filled.
        internal static GameObject CreatePrefab(string name, string[] view = null)
        {
            var go = new GameObject(name, true);
            if (view is null)
            {
                var own = FindProjectBehaviour(name);
                if (own is not null) AddFilled(go, own);
                return go;
            }
            ApplyView(go, view);
            return go;
        }

        // A view (of a prefab, or of a scene's objects that the code finds by name): a component type name a line,
        // "layer: X", "tag: X", or "child: Path/To/Child [Type …]" for a blank descendant carrying those components;
        // "member=value" after a type sets a value of that component as the prefab holds it (isTrigger=true, radius=1.2,
        // Transform position=0,0,20);
        // a list or array of components is wired to the named children carrying them (slots=Slot1,Slot2); a reference
        // field to the scene's object of that name (DialogueNpc=Commander, CompleteOnTrigger=null); "inactive" sets the object inactive.
        internal static void ApplyView(GameObject go, IEnumerable<string> view)
        {
            Component last = null;
            foreach (string line in view.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                if (line == "inactive") go.SetActive(false);
                else if (line.StartsWith("layer:")) go.layer = LayerMask.NameToLayer(line.Substring(6).Trim());
                else if (line.StartsWith("tag:")) go.tag = line.Substring(4).Trim();
                else if (line.StartsWith("child:"))
                {
                    string[] words = line.Substring(6).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    GameObject child = go;
                    foreach (string part in words[0].Split('/'))
                        child = child.transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == part) ?? ViewChild(child, part);
                    ApplyView(child, words.Skip(1));
                }
                else if (line.Contains('=') && last is not null)
                {
                    string[] pair = line.Split('=', 2);
                    var property = last.GetType().GetProperty(pair[0]);
                    var field = last.GetType().GetField(pair[0]);
                    Type valueType = property?.PropertyType ?? field?.FieldType
                        ?? throw new InvalidOperationException("View of " + go.name + " sets an unknown member: " + line);
                    object value = valueType.IsEnum ? Enum.Parse(valueType, pair[1])
                        : valueType.IsArray || valueType.IsGenericType ? WiredList(go, valueType, pair[1])
                        : valueType == typeof(Vector3) ? ParseVector3(pair[1])
                        : typeof(Object).IsAssignableFrom(valueType) ? SceneObject(go, valueType, pair[1])
                        : Convert.ChangeType(pair[1], valueType, System.Globalization.CultureInfo.InvariantCulture);
                    if (property is not null) property.SetValue(last, value); else field.SetValue(last, value);
                }
                else
                {
                    Type type = FindProjectBehaviour(line) ?? typeof(Component).Assembly.GetTypes().FirstOrDefault(t => t.Name == line && typeof(Component).IsAssignableFrom(t))
                        ?? throw new InvalidOperationException("View of " + go.name + " names an unknown component: " + line);
                    last = go.GetComponent(type) ?? AddFilled(go, type);
                }
            }
        }

        // A reference to another object of the scene, by its name (null: the field is empty, as the scene leaves it).
        private static Object SceneObject(GameObject go, Type type, string name)
        {
            if (name == "null") return null;
            Transform root = go.transform;
            while (root.parent is not null) root = root.parent;
            GameObject found = root.gameObject.SelfAndDescendants(true).FirstOrDefault(g => g.name == name)
                ?? throw new InvalidOperationException("View of " + go.name + " names no object " + name);
            return type == typeof(GameObject) ? found : found.GetComponent(type);
        }

        // "x,y,z" (a position or a centre as the scene holds it).
        private static Vector3 ParseVector3(string text)
        {
            float[] v = text.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }

        // The components of the element type on the named children of go, as a list or array of listType.
        private static object WiredList(GameObject go, Type listType, string names)
        {
            Type element = listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];
            Component[] found = names.Split(',').Select(n => go.transform.Find(n)?.GetComponent(element)
                ?? throw new InvalidOperationException("View of " + go.name + " names no " + element.Name + " child " + n)).ToArray();
            var array = Array.CreateInstance(element, found.Length);
            Array.Copy(found, array, found.Length);
            return listType.IsArray ? array : Activator.CreateInstance(listType, array);
        }

        internal static Component AddFilled(GameObject go, Type componentType)
        {
            if (componentType.IsAbstract) return null;
            var c = go.AddComponent(componentType);
            Transform root = go.transform;
            while (root.parent is not null) root = root.parent;
            Fill(c, root.gameObject);
            return c;
        }

        // A field Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType, true);

        internal static bool IsMarkedSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.Assembly == s_StandIn) return t.IsValueType || IsMarkedSerializable(t);
            return t.Assembly != typeof(object).Assembly && IsMarkedSerializable(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
                   && !typeof(Delegate).IsAssignableFrom(t);
        }

        // Fills the serialized fields declared by project code on component c; root is the scene root or prefab.
        internal static void Fill(Component c, GameObject root)
        {
            if (c.GetType().Assembly == s_StandIn) return;
            FillObject(c, c.GetType(), c.gameObject, root, 0);
        }

        private static void FillObject(object target, Type type, GameObject owner, GameObject root, int depth)
        {
            for (Type t = type; t is not null && t.Assembly != s_StandIn; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    Type ft = f.FieldType;
                    object current = f.GetValue(target);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (!Object.IsNull((Object)current)) continue;
                        var value = Provide(ft, f.Name, owner, root, target);
                        if (value is not null) f.SetValue(target, value);
                    }
                    else if (current is not null) continue;
                    else if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (depth < 5 && ft.IsClass && !ft.IsAbstract && IsMarkedSerializable(ft) && ft.GetConstructor(Type.EmptyTypes) is not null
                             && !typeof(Delegate).IsAssignableFrom(ft))
                    {
                        var plain = Activator.CreateInstance(ft);
                        FillObject(plain, ft, owner, root, depth + 1);
                        f.SetValue(target, plain);
                    }
                }
            }
        }

        // A blank asset (not a GameObject or component) of this type named name, its own serialized fields filled.
        internal static Object CreateAsset(Type type, string name)
        {
            if (type.IsAbstract) return null;
            Object asset;
            try
            {
                asset = typeof(ScriptableObject).IsAssignableFrom(type)
                    ? ScriptableObject.CreateInstance(type)
                    : (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            asset.name = name;
            FillObject(asset, type, null, null, 0);
            return asset;
        }

        // owner is null when filling an asset: references to scene objects stay empty.
        private static Object Provide(Type ft, string fieldName, GameObject owner, GameObject root, object target)
        {
            if (ft.IsAbstract || ft == typeof(Object) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
                return null;
            bool sceneObject = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft);
            if (sceneObject && owner is null) return null;
            if (ft == typeof(Transform) || ft == typeof(RectTransform)) return NewChild(owner, fieldName).transform;
            if (sceneObject)
            {
                // A child the view already made under the field's name (e.g. a list's item prefab carrying its panel, or a part's grid) is the one the field holds.
                GameObject viewMade = owner.transform.Cast<Transform>().FirstOrDefault(t => t.name == fieldName)?.gameObject
                    ?? owner.SelfAndDescendants(true).FirstOrDefault(g => g.name == fieldName && s_ViewMade.TryGetValue(g, out _));
                if (ft == typeof(GameObject)) return viewMade ?? NewChild(owner, fieldName);
                var listed = viewMade?.GetComponent(ft);
                if (listed is not null) return listed;
                if (ft.Assembly != s_StandIn)
                {
                    // Two fields of one component are two scene objects (detailsPanel1/detailsPanel2, hero/ally placeholders).
                    var existing = root.SelfAndDescendants(true).Select(g => g.GetComponent(ft)).FirstOrDefault(x => x is not null && !Holds(target, x));
                    if (existing is not null) return existing;
                    var made = NewChild(owner, fieldName).AddComponent(ft);
                    Fill(made, root);
                    return made;
                }
                return NewChild(owner, fieldName).AddComponent(ft);
            }
            return CreateAsset(ft, fieldName);
        }

        private static bool Holds(object target, Component c) =>
            target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => ReferenceEquals(f.GetValue(target), c));

        private static GameObject ViewChild(GameObject owner, string name)
        {
            var go = NewChild(owner, name);
            s_ViewMade.Add(go, null);
            return go;
        }

        private static GameObject NewChild(GameObject owner, string name)
        {
            var go = new GameObject(name, owner.m_IsAsset, true);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
