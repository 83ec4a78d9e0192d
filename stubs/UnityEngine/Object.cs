// Stand-in for Unity's engine API (not the real engine): Object, Instantiate (clones a hierarchy, re-points inner references), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Tracks a destroyed state so that destroyed objects compare equal to null, and queues Destroy
    /// calls in EngineHost.pending. Instantiate copies a whole GameObject tree, maps each original
    /// to its copy, and then points component fields, arrays and lists that refer inside the tree
    /// at the copies before it registers the new objects.
    /// </summary>
    public class Object
    {
        string _name;
        internal int _state; // 0 alive, 1 being destroyed, 2 destroyed
        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => o != null;
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b._state == 2;
            if (b is null) return a._state == 2;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && _state == 2);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Clone(original, null, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);

        // takes effect at the end of the frame
        public static void Destroy(Object o) { if (o != null && !EngineHost.pending.Contains(o)) EngineHost.pending.Add(o); }
        // no scene is loaded here, so every object already outlives its scene
        public static void DontDestroyOnLoad(Object target) { }

        static Object Clone(Object o, Transform parent, bool place, Vector3 pos, Quaternion rot)
        {
            GameObject src = o as GameObject ?? (o as Component)?.gameObject;
            if (src is null)
            {
                var c = (Object)o.MemberwiseClone();
                c.name = o.name + "(Clone)";
                return c;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Copy(src, map);
            foreach (var v in new List<object>(map.Values))
                if (v is Component n && !(n is Transform)) Repoint(n, map);
            var t = root.transform;
            if (place) { t.localPosition = pos; t.localRotation = rot; }
            else if (parent is null) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
            if (!(parent is null)) t.SetParent(parent, false);
            root.name = src.name + "(Clone)";
            var all = new List<GameObject>();
            root.Tree(all);
            foreach (var g in all) { g._live = true; EngineHost.objs.Add(g); }
            root.Refresh();
            return (Object)map[o];
        }

        static GameObject Copy(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer, _active = s._active };
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.CopyLocal(s.transform);
            foreach (var c in s._comps)
            {
                if (c is Transform) continue;
                var n = (Component)c.MemberwiseClone();
                n.gameObject = g;
                n._state = 0;
                n.Cloned();
                g._comps.Add(n);
                map[c] = n;
            }
            foreach (var ch in s.transform._children) Copy(ch.gameObject, map).transform.Attach(g.transform);
            return g;
        }

        static void Repoint(Component n, Dictionary<object, object> map)
        {
            for (var t = n.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(n), r = Map(v, map);
                    if (!ReferenceEquals(v, r)) f.SetValue(n, r);
                }
        }

        // a reference into the cloned hierarchy goes to its clone; arrays and List<T> are copied
        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            if (map.TryGetValue(v, out var r)) return r;
            if (v is Array a && a.Rank == 1)
            {
                a = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
                return a;
            }
            var type = v.GetType();
            if (v is IList l && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var c = (IList)Activator.CreateInstance(type);
                foreach (var e in l) c.Add(Map(e, map));
                return c;
            }
            return v;
        }
    }
}
