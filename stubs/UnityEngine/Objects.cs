// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy and
// behaviours, enough for the game's scripts to run as Unity would run them. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects, components, the transform hierarchy, behaviours and coroutines, all kept in
    /// Engine's lists: a new GameObject registers itself, Destroy only queues an object for the end
    /// of the frame, and after that the object compares equal to null. Engine.RunFrame steps
    /// coroutines through Due and Step.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null and tests false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static void Destroy(Object o) { if (o) Engine.pendingDestroy.Add(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
            while ((object)t.parentT != null) t = t.parentT;
            t.gameObject.keep = true;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal Component Attach(Component c) { c.go = this; components.Add(c); return c; }

        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && !destroyed && ((object)transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            activeFlag = value;
            if (value && !Engine.loading) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (!Engine.loading) Engine.Awaken(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // Like Unity's default, inactive objects are left out.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeFlag || t.destroyed) return;
            foreach (Component c in t.gameObject.components) if (c is T && !c.destroyed) found.Add((T)(object)c);
            foreach (Transform child in t.children) Collect(child, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // Calls the method on every MonoBehaviour of the object, public or private, enabled or not.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // Unity does not send messages to inactive objects; this stub sends them whether the
            // object is active or not.
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // A path such as "A/B" matches an active B whose parent is A; a leading '/' anchors it at a root.
        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && (object)t != null && t.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!path.StartsWith("/") || (object)t == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Unity throws for a tag that is not defined; this stub finds no match and returns
            // null.
            foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity enabled is a property whose change sends OnEnable or OnDisable; here it is a
        /// plain field.
        /// </summary>
        public bool enabled = true;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // Like Unity, the world position, rotation and scale stay as they were.
        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if ((object)parentT != null) parentT.children.Remove(this);
            parentT = p;
            if ((object)p != null) p.children.Add(this);
            position = pos;
            rotation = rot;
            localScale = Divide(scale, (object)p == null ? Vector3.one : p.lossyScale);
        }

        public Vector3 position
        {
            get { return (object)parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = (object)parentT == null ? value : Divide(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return (object)parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 lossyScale { get { return (object)parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

        // Finds a child by a path of names such as "Canvas/Text", inactive ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; (object)t != null; t = t.parentT) if (t == p) return true;
            return false;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Unity measures anchoredPosition from the anchors; this stub has no anchors and reads
            // and writes the x and y of localPosition.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        // Runs to its first yield at once, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.routines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        /// <summary>
        /// Unity's print logs through Debug.Log; this stub writes straight to the console.
        /// </summary>
        public static void print(object message) { Console.WriteLine(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done, atEndOfFrame;
        float resumeAt;
        int steppedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        // A coroutine ends when its object is destroyed or deactivated.
        internal bool Due(bool endOfFrame)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) done = true;
            return !done && atEndOfFrame == endOfFrame && (endOfFrame || steppedFrame < Engine.frame && Time.time >= resumeAt);
        }

        internal void Step()
        {
            steppedFrame = Engine.frame;
            atEndOfFrame = false;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { done = true; Debug.LogException(e); return; }
            // Unlike Unity, where yielding a Coroutine waits for it to finish, any yield other
            // than WaitForSeconds or WaitForEndOfFrame resumes on the next frame.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Time.time + wait.seconds;
            atEndOfFrame = routine.Current is WaitForEndOfFrame;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
