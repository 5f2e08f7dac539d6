// Stand-in of the Unity engine: the engine's own work that the player drives (not part of Unity's API):
// the scene, the frame loop with its messages, Invoke, Destroy, Instantiate and the prefab assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The length of a frame in seconds.</summary>
        public const float FrameTime = 0.02f;
        /// <summary>While true, new GameObjects are assets (prefabs): outside the scene, and no script runs.</summary>
        public static bool BuildingAssets;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RegisterPrefab(string path, GameObject prefab) => prefabs[path] = prefab;

        /// <summary>The scene's root objects, in order.</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>Every active object of the scene, depth first.</summary>
        public static IEnumerable<GameObject> SceneObjects() => roots.ToList().SelectMany(r => Tree(r, true));

        public static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject, activeOnly)) yield return g;
            }
        }

        public static IReadOnlyList<Component> Components(GameObject go) => go.components;

        /// <summary>One frame: Start, Update, due Invokes, LateUpdate, then the destroys of the frame.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            StartNew();
            // No FixedUpdate is sent in any frame here, while Unity sends it on its fixed step,
            // 0.02 s by default.
            foreach (MonoBehaviour mb in Running()) Send(mb, "Update");
            foreach (var call in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }
            StartNew();
            foreach (MonoBehaviour mb in Running()) Send(mb, "LateUpdate");
            StartNew();
            EndOfFrame();
        }

        /// <summary>The destroys that wait for the end of the frame, and the quit.</summary>
        public static void EndOfFrame()
        {
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            // Quitting sends no OnApplicationQuit here, while Unity sends it to the scripts before
            // they are destroyed.
            if (QuitRequested)
            {
                foreach (GameObject root in roots.ToList()) DestroyNow(root);
            }
        }

        static List<MonoBehaviour> Running() =>
            scripts.Where(s => s.started && s.gameObject.activeInHierarchy).ToList();

        static void StartNew()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = scripts.Where(s => s.awoken && !s.started && s.gameObject.activeInHierarchy).ToList()).Count > 0)
            {
                foreach (MonoBehaviour mb in fresh)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (GameObject g in Tree(go, true).ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
            }
        }

        /// <summary>Calls the message of that name, private or inherited, as Unity does; an exception is logged, as in Unity's console.</summary>
        public static bool Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return false;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + target.GetType().Name + "." + message + ": " + e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (found != null) break;
            }
            return messages[(type, name)] = found;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add((target, method, Time.time + delay));

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == target && i.method == method);

        internal static void DestroyLater(Object obj)
        {
            if (obj) toDestroy.Add(obj);
        }

        /// <summary>Destroys a GameObject with its tree, calling OnDestroy of each script that woke.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            // Because of this cast, destroying a component throws InvalidCastException here, while
            // Unity removes only that component from its GameObject.
            GameObject go = (GameObject)obj;
            List<GameObject> tree = Tree(go, false).ToList();
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    // Unity sends OnDisable to an enabled script before OnDestroy; here only
                    // OnDestroy is sent.
                    if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                }
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) scripts.Remove(mb);
                }
            }
            invokes.RemoveAll(i => i.target.destroyed);
        }

        internal static void Quit() => QuitRequested = true;

        /// <summary>Copies the tree of a GameObject, then wakes the copy.</summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            // A component passed as original throws InvalidCastException here, while Unity copies
            // that component's whole GameObject and returns the copy of the component.
            GameObject source = (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from) Serialization.CopyFields(from, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else roots.Add(copy);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.InScene && copy.activeInHierarchy) AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool building = BuildingAssets;
            BuildingAssets = true;
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            BuildingAssets = building;
            copy.isAsset = false;
            copy.tag = source.tag;
            copy.isActive = source.isActive;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                if (n is MonoBehaviour mb) scripts.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject c = CopyTree(child.gameObject, map);
                c.transform.parentTransform = copy.transform;
                copy.transform.children.Add(c.transform);
            }
            return copy;
        }
    }

    /// <summary>Which fields Unity's serializer keeps, their defaults, and copying them.</summary>
    public static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Public or [SerializeField] fields of a script or [Serializable] class; every field of the engine's own components.</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool engine = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                if (engineType && !engine) break;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engineType && !Serializable(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        /// <summary>
        /// Any struct and any array or List passes here, whatever its element type; Unity
        /// serializes a custom struct only with [Serializable] and skips multidimensional arrays
        /// and nested arrays or lists.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || t.IsArray || IsList(t) || IsSerializableClass(t);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsSerializableClass(Type t) => t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string);

        /// <summary>A null List field becomes an empty list, a null [Serializable] class field a new instance.</summary>
        public static void FillDefaults(object obj, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                object value = f.GetValue(obj);
                if (value == null && (IsList(f.FieldType) || IsSerializableClass(f.FieldType)))
                {
                    value = Activator.CreateInstance(f.FieldType, true);
                    f.SetValue(obj, value);
                }
                if (value != null && IsSerializableClass(f.FieldType)) FillDefaults(value, depth + 1);
                if (value is IList list && IsList(f.FieldType))
                {
                    foreach (object item in list)
                    {
                        if (item != null && IsSerializableClass(item.GetType())) FillDefaults(item, depth + 1);
                    }
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>A reference into the copied tree points to its copy; lists, arrays and [Serializable] classes are copied deeply.</summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) array.SetValue(CopyValue(source.GetValue(i), map), i);
                return array;
            }
            if (IsList(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
