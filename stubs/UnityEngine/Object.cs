// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): a headless scene graph whose messages are called by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        protected virtual Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Cloner.Clone(go, null, null);
            if (original is Component c)
            {
                var copy = Cloner.Clone(c.gameObject, null, null);
                return copy.GetComponent(c.GetType());
            }
            var o = original.Copy();
            o.name = original.name + "(Clone)";
            return o;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var copy = Cloner.Clone(source, position, rotation);
            return original is Component ? (Object)copy.GetComponent(original.GetType()) : copy;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in Engine.ActiveComponents(type)) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Component>(Engine.ActiveComponents(type));
            var array = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array[i] = found[i];
            return array;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool activeCached;
        /// <summary>
        /// Any int is kept in this stub; Unity reports an error when a layer outside 0 to 31 is
        /// assigned.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted in this stub; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            components.Add(new Transform { owner = this });
            activeCached = true;
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get { return activeCached && !destroyed; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.RefreshActive(transform);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string typeName)
        {
            return AddComponent(Engine.FindType(typeName));
        }

        public Component AddComponent(Type type)
        {
            if (type == null) return null;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) == null) AddComponent(req.type);
            }
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string typeName)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && c.GetType().Name == typeName) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            var go = t.gameObject;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
            {
                if (!c.destroyed && c is T found) list.Add(found);
            }
            foreach (var child in t.children.ToArray()) Collect(child, includeInactive, list);
        }

        /// <summary>
        /// This stub climbs through inactive parents as well; Unity's GetComponentInParent without
        /// includeInactive skips components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent(typeof(T));
                if (found != null) return (T)(object)found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb) Engine.Call(mb, methodName, value);
            }
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string typeName) { return owner.GetComponent(typeName); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        public Collider collider { get { return owner.collider; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Camera camera { get { return owner.camera; } }
        public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;
        internal bool awoken;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awoken && gameObject.activeInHierarchy && this is MonoBehaviour mb)
                {
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// The routine starts even when the GameObject is inactive; Unity logs an error and does
        /// not start a coroutine on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal bool atEndOfFrame;
        object waitingFor;
        float waitLeft;
        int readyFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Resumes the routine if what it waits for is over; endOfFrame says which pass calls.
        internal void Tick(bool endOfFrame)
        {
            if (done || endOfFrame != atEndOfFrame) return;
            if (!endOfFrame)
            {
                if (Engine.frameCount < readyFrame) return;
                if (waitingFor is WaitForSeconds)
                {
                    waitLeft -= Time.deltaTime;
                    if (waitLeft > 0) return;
                }
                else if (waitingFor is AsyncOperation op && !op.isDone) return;
                else if (waitingFor is Coroutine co && !co.done) return;
            }
            Advance();
        }

        internal void Advance()
        {
            atEndOfFrame = false;
            waitingFor = null;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    more = false;
                    stack.Clear();
                }
                if (!more)
                {
                    if (stack.Count > 0) stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        owner.coroutines.Remove(this);
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                readyFrame = Engine.frameCount + 1;
                if (current is WaitForSeconds w)
                {
                    waitLeft = w.seconds;
                    readyFrame = Engine.frameCount;
                }
                atEndOfFrame = current is WaitForEndOfFrame;
                return;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    // Copies a GameObject hierarchy as Instantiate does: serialized fields are copied, and
    // references into the copied hierarchy are pointed at the copies.
    static class Cloner
    {
        public static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(original.transform, null, map);
            root.name = original.name + "(Clone)";
            var t = root.transform;
            t.localPosition = position ?? original.transform.position;
            t.localRotation = rotation ?? original.transform.rotation;
            t.localScale = original.transform.localScale;
            foreach (var pair in map)
            {
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            foreach (var pair in map)
            {
                if (pair.Key is GameObject g && g != original) ((GameObject)pair.Value).activeSelfFlag = g.activeSelfFlag;
            }
            root.activeSelfFlag = false;
            Engine.RefreshActive(t);
            root.SetActive(original.activeSelfFlag);
            return root;
        }

        static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.gameObject.name);
            go.activeSelfFlag = false;
            go.activeCached = false;
            go.layer = source.gameObject.layer;
            go.tag = source.gameObject.tag;
            map[source.gameObject] = go;
            map[source] = go.transform;
            if (parent != null)
            {
                go.transform.SetParentRaw(parent);
                go.transform.localPosition = source.localPosition;
                go.transform.localRotation = source.localRotation;
                go.transform.localScale = source.localScale;
            }
            foreach (var c in source.gameObject.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.children) CopyTree(child, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, type)) continue;
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
                }
            }
            Engine.Added(dst);
        }

        static bool Serialized(FieldInfo f, Type declaring)
        {
            if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (declaring.Namespace == "UnityEngine")
            {
                return f.Name != "awoken" && f.Name != "started";
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            var t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            // Any type marked serializable passes, so a Dictionary field is carried to the clone;
            // Unity's serializer does not copy dictionary fields.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // An array whose elements are value types skips this branch and falls through
            // unchanged, so the clone shares the original's array; Unity's Instantiate gives the
            // clone its own copy.
            if (value is Array array && !array.GetType().GetElementType().IsValueType)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class, is shared
            // between original and clone here; Unity copies such values by value, so each clone
            // gets its own instance.
            return value;
        }
    }
}
