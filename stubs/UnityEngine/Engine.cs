// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading and copying of objects.
// Engine is the stand-in's own entry point for the host program that plays Unity's part; it is no Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives this stub's object model by hand: the host calls RunFrame once per frame, which runs
    /// Start on new scripts, the per-frame messages, due coroutines and the queued Destroys, then
    /// any queued scene load through sceneLoader. Messages are found by reflection and cached per
    /// type and name, and Clone copies a hierarchy for Instantiate.
    /// </summary>
    public static class Engine
    {
        /// <summary>Builds scene n; Application.LoadLevel(n) runs it once the old scene is gone.</summary>
        public static Action<int> sceneLoader;
        /// <summary>Answers Resources.Load(path, type) with a prefab or an asset.</summary>
        public static Func<string, Type, Object> assetLoader;
        /// <summary>Errors and exceptions logged so far; like Unity, a script's exception is logged and the frame goes on.</summary>
        public static int errors;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static bool loading;
        internal static int frame, levelToLoad = -1;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>Runs one frame of dt seconds: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, then the Destroys.</summary>
        public static void RunFrame(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPending();
            // Unlike Unity, which runs FixedUpdate at a fixed timestep zero or more times a frame,
            // this stub runs it exactly once per frame with the frame's deltaTime.
            Each("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Each("Update");
            foreach (Coroutine c in routines.ToArray()) if (c.Due(false)) c.Step();
            Each("LateUpdate");
            foreach (Coroutine c in routines.ToArray()) if (c.Due(true)) c.Step();
            routines.RemoveAll(c => c.done);
            foreach (Object o in pendingDestroy.ToArray())
            {
                if (o is GameObject) Kill((GameObject)o);
                else if (!o.destroyed) { o.destroyed = true; ((Component)o).go.components.Remove((Component)o); }
            }
            pendingDestroy.Clear();
            if (levelToLoad >= 0)
            {
                int level = levelToLoad;
                levelToLoad = -1;
                LoadScene(level);
            }
        }

        /// <summary>Runs Start on each script that has not started; as in Unity, before the frame's input is handled.</summary>
        public static void StartPending()
        {
            foreach (MonoBehaviour mb in Live(false))
            {
                mb.started = true;
                Call(mb, "Start", null);
            }
        }

        /// <summary>Whether o waits for the end of the frame to be destroyed.</summary>
        public static bool Destroying(Object o) { return pendingDestroy.Contains(o); }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray()) if ((object)go.transform.parentT == null && !go.keep) Kill(go);
            loading = true;
            try { sceneLoader(index); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray()) if ((object)go.transform.parentT == null) Awaken(go);
        }

        /// <summary>Destroys every object, kept ones too, and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            routines.Clear();
            pendingDestroy.Clear();
            Time.time = 0;
            levelToLoad = -1;
            errors = 0;
        }

        // The enabled components of type T on active objects.
        internal static List<T> Live<T>() where T : Component
        {
            List<T> live = new List<T>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) live.Add((T)c);
            return live;
        }

        static List<MonoBehaviour> Live(bool started)
        {
            return Live<MonoBehaviour>().FindAll(mb => mb.awoken && mb.started == started);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live(true))
                if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Call(mb, message, null);
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    // Awaken and the frame loop send only Awake, Start, FixedUpdate, Update and
                    // LateUpdate; unlike Unity, nothing here sends OnEnable, OnDisable or
                    // OnDestroy.
                    Call(mb, "Awake", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            if ((object)go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
        }

        // Methods are found by name, public or private, as Unity does.
        internal static MethodInfo Method(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                methods[key] = found;
            }
            return found;
        }

        internal static bool Call(Component target, string name, object value)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new object[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
            try
            {
                IEnumerator routine = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
                if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        // Copies the whole tree; a field that pointed inside the original tree points into the copy.
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            Awaken(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            GameObject go = new GameObject(source.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeFlag = source.activeFlag;
            Transform to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if ((object)parent != null) { to.parentT = parent; parent.children.Add(to); }
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in from.children) CopyTree(child.go, to, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Unity's Instantiate copies only serialized fields and leaves other private fields at
            // their defaults; this stub copies every instance field that is neither readonly nor
            // NonSerialized, and Remap shares any referenced object that is neither a Unity object
            // nor a list instead of copying it.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            IList list = value as IList;
            if (list == null) return value;
            IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array) copy[i] = Remap(list[i], map);
                else copy.Add(Remap(list[i], map));
            }
            return copy;
        }
    }
}
