// Stand-in for the Unity engine (UnityEngine): GameObject with components, active state, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, dontDestroy, activeSelfRaw = true;
        Transform tr;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            if (scene) Engine.AddToScene(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag and FindWithTag simply match it,
        /// whereas Unity throws or logs an error for tags not defined in its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// There is no range check here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => inScene && ActiveChain;
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                    if (!t.gameObject.activeSelfRaw) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            if (activeSelfRaw == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return tr;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (inScene) Engine.Register(c);
            if (activeInHierarchy && c is MonoBehaviour mb) Engine.Awaken(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(tr, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.ActiveChain) return;
            foreach (Component c in t.gameObject.components)
                if (c is T x) list.Add(x);
            foreach (Transform child in t.children)
                Collect(child, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT)
                foreach (Component c in t.gameObject.components)
                    if (c is T x) return x;
            return default;
        }

        public Animation animation => GetComponent<Animation>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                    MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
                    if (m == null) continue;
                    received = true;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) Engine.Call(mb, m, null);
                    else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                        Engine.Call(mb, m, new[] { value });
                    else
                        Debug.LogError("SendMessage " + methodName + ": " + c.GetType().Name + " takes a " + ps[0].ParameterType.Name +
                                       ", not a " + value?.GetType().Name);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.objects)
                    if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
                return null;
            }
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash), rest = path.Substring(slash + 1);
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || go.tr.parentT != null || go.name != first || !go.activeInHierarchy) continue;
                if (slash < 0) return go;   // "/Name": a root object
                Transform t = go.tr.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }
}
