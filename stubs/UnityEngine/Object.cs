// Stand-in for the Unity engine (not Unity's code): objects, components, the message lifecycle,
// Transform and Instantiate, with the plain semantics the game relies on. See stubs/UnityEngine/Player.cs
// for the frame loop that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool pendingDestroy;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Unity's ToString adds the type in brackets, as "Cube (UnityEngine.GameObject)"; here
        /// only the name is returned.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            Player.destroyQueue.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Player.gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                // Only components are scanned, so FindObjectsOfType<GameObject> finds nothing
                // here, while Unity returns the active GameObjects.
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject (or a component's GameObject), pointing references into
        /// the original hierarchy at their clones, then activates the clone at once.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Unity can clone any Object, such as a ScriptableObject; here anything but a
            // GameObject or a component throws InvalidCastException.
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from) ((Component)pair.Value).CopyFrom(from, map);
            }
            foreach (var pair in map)
            {
                if (pair.Value is GameObject g) g.building = false;
            }
            if (clone.activeInHierarchy) clone.OnActivated();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true);
            go.tag = source.tag;
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            if (parent != null) go.transform.AttachTo(parent);
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o is not null && map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static MethodInfo FindMethod(Type type, string method, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method && (argCount < 0 || m.GetParameters().Length == argCount)) return m;
                }
            }
            return null;
        }

        /// <summary>Calls a method by name, with the argument when it takes one (as SendMessage and inspector entries do).</summary>
        internal static bool CallByName(object target, string method, object arg)
        {
            MethodInfo m = arg != null ? FindMethod(target.GetType(), method, 1) ?? FindMethod(target.GetType(), method, 0)
                                       : FindMethod(target.GetType(), method, 0) ?? FindMethod(target.GetType(), method, 1);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool building;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool building)
        {
            this.name = name;
            this.building = building;
            Player.gameObjects.Add(this);
            // Unity gives a new GameObject a plain Transform; here every GameObject, UI or not,
            // gets a RectTransform.
            transform = new RectTransform();
            Attach(transform);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || building || !activeSelf) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Player.behaviours.Add(mb);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            if (!value && was) OnDeactivating();
            activeSelf = value;
            if (!was && activeInHierarchy) OnActivated();
        }

        /// <summary>Awake on first activation and OnEnable, down the hierarchy, for objects now active.</summary>
        internal void OnActivated()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && activeInHierarchy) mb.Activate();
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.OnActivated();
        }

        /// <summary>OnDisable down the hierarchy and the coroutines stopped, for objects about to go inactive.</summary>
        internal void OnDeactivating()
        {
            if (!activeInHierarchy) return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.OnDeactivating();
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabled && mb.awoken) mb.Message("OnDisable");
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }

        /// <summary>Components of active objects only, this one included, in hierarchy order.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                try
                {
                    // Unity logs an error when no component has the method, unless told not to
                    // require a receiver; here the false from CallByName is dropped and a missing
                    // method passes silently.
                    if (c is MonoBehaviour) CallByName(c, methodName, value);
                }
                catch (Exception e)
                {
                    Player.Report(e);
                }
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Unity throws for a tag that is not defined; here any tag is accepted, and one that
            // no object carries gives an empty array.
            return Player.gameObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) OnDeactivating();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.destroyed = true;
            }
            destroyed = true;
            Player.gameObjects.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

        /// <summary>Copies this component's fields from the original, pointing references at their clones.</summary>
        internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    // Unity copies only serialized fields and deep-copies serialized lists; here
                    // private fields are copied too, and lists, dictionaries and other objects are
                    // shared with the original, since Remap changes only Object values and Object
                    // arrays.
                    f.SetValue(this, Remap(f.GetValue(source), map));
                }
            }
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool awoken;
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                var mb = this as MonoBehaviour;
                if (mb == null || !gameObject.activeInHierarchy) return;
                if (value) mb.Activate();
                else mb.Message("OnDisable");
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool stopped;
        internal double resumeAt;
        internal long steppedFrame;
        internal Action invoke;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal void Message(string message)
        {
            MethodInfo m;
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out m))
            {
                m = FindMethod(GetType(), message, 0);
                messages[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Player.Report(e.InnerException);
            }
        }

        /// <summary>Awake the first time, then OnEnable while the behaviour is enabled and its object active.</summary>
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Message("Awake");
            }
            if (enabled && gameObject.activeInHierarchy) Message("OnEnable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.Start(new Coroutine { owner = this, routine = routine });
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            // A method name that is not found leaves m null and throws NullReferenceException
            // here, while Unity logs that the coroutine couldn't be started.
            MethodInfo m = FindMethod(GetType(), methodName, value == null ? -1 : 1);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            var routine = (IEnumerator)m.Invoke(this, args);
            return Player.Start(new Coroutine { owner = this, routine = routine, methodName = methodName });
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Player.coroutines)
                if (c.owner == this && c.routine == routine) c.stopped = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Player.coroutines)
                if (c.owner == this && c.methodName == methodName) c.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Player.coroutines)
                if (c.owner == this && c.invoke == null) c.stopped = true;
        }

        public void Invoke(string methodName, float time)
        {
            // Unity logs an error when the method cannot be found; here CallByName returns false
            // and nothing is reported.
            Player.coroutines.Add(new Coroutine
            {
                owner = this,
                resumeAt = Time.time + time,
                steppedFrame = Player.frame,
                invoke = () => CallByName(this, methodName, null)
            });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 euler;

        /// <summary>Plain: no world space here, so this is the local position.</summary>
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }

        /// <summary>Read back in [0, 360), as Unity does: set -90, read 270.</summary>
        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float angle)
        {
            float a = angle % 360f;
            return a < 0 ? a + 360f : a;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                GameObject go = gameObject;
                bool was = go.activeInHierarchy;
                if (was && value != null && !value.gameObject.activeInHierarchy) go.OnDeactivating();
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = null;
                if (value != null) AttachTo(value);
                if (!was && go.activeInHierarchy) go.OnActivated();
            }
        }

        /// <summary>
        /// Unity's SetParent keeps the world position by changing the local values; here
        /// localPosition, localScale and the angles stay as they were.
        /// </summary>
        public void SetParent(Transform p) { parent = p; }

        internal void AttachTo(Transform p)
        {
            parentTransform = p;
            p.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }
}
