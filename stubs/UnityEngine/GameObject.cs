// Stand-in for Unity's engine API (not the real engine): GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _comps = new List<Component>();
        internal bool _active = true, _live;
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag not defined in the Tag Manager is
        /// assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            _comps.Add(transform);
            if (live) { _live = true; EngineHost.objs.Add(this); }
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);
        internal bool running => _live && _state == 0 && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Refresh();
        }

        // sends Awake/OnEnable/OnDisable where the activity of the scripts changed
        internal void Refresh()
        {
            foreach (var c in _comps.ToArray()) (c as MonoBehaviour)?.Sync();
            foreach (var t in transform._children.ToArray()) t.gameObject.Refresh();
        }

        internal void Tree(List<GameObject> l)
        {
            l.Add(this);
            foreach (var t in transform._children) t.gameObject.Tree(l);
        }

        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// Matches the exact name only; Unity's Find also takes a path of names separated by '/',
        /// which here matches nothing unless it is an object's literal name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in EngineHost.objs) if (g.running && g.name == name) return g;
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            _comps.Add(c);
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _comps) if (c is T x) return x;
            return default;
        }
        public Component GetComponent(Type t)
        {
            foreach (var c in _comps) if (t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in _comps) if (c is T x) l.Add(x);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var a = GetComponentsInChildren<T>(false);
            return a.Length > 0 ? a[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool inactive)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in _comps) if (c is T x) l.Add(x);
            foreach (var t in transform._children) t.gameObject.Collect(l, inactive);
        }

        // calls the method, whatever its access, on every script of an active object
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!running) return;
            bool found = false;
            foreach (var c in _comps.ToArray()) if (c is MonoBehaviour m && m._state == 0) found |= m.Send(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; (this as MonoBehaviour)?.Sync(); }
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
