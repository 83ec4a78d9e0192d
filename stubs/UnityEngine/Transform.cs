// Stand-in for Unity's engine API (not the real engine): Transform with a parent chain, local and world space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local position, rotation and scale with a parent link and a child list, and derives
    /// world values by walking up the parent chain. SetParent can keep the world pose by
    /// recomputing local values after reattaching. localEulerAngles returns the last angles set
    /// until localRotation is assigned directly.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        Vector3 _lp, _ls = Vector3.one, _euler;
        Quaternion _lr = Quaternion.identity;
        bool _hasEuler;

        internal Transform() { }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent is null ? this : _parent.root;
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            _parent?._children.Remove(this);
            _parent = null;
            if (!(p is null)) Attach(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = p is null ? Vector3.one : p.lossyScale;
                _ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            gameObject.Refresh();
        }
        internal void Attach(Transform p) { _parent = p; p._children.Add(this); }
        internal void CopyLocal(Transform s) { _lp = s._lp; _lr = s._lr; _ls = s._ls; _euler = s._euler; _hasEuler = s._hasEuler; }

        public Vector3 localPosition { get => _lp; set => _lp = value; }
        public Quaternion localRotation { get => _lr; set { _lr = value; _hasEuler = false; } }
        public Vector3 localScale { get => _ls; set => _ls = value; }
        public Vector3 localEulerAngles
        {
            get => _hasEuler ? _euler : _lr.eulerAngles;
            set { _lr = Quaternion.Euler(value); _euler = value; _hasEuler = true; }
        }

        public Vector3 position
        {
            get => _parent is null ? _lp : _parent.TransformPoint(_lp);
            set => _lp = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? _lr : _parent.rotation * _lr;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent is null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            p = _lp + _lr * Vector3.Scale(_ls, p);
            return _parent is null ? p : _parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(_parent is null)) p = _parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(_lr) * (p - _lp);
            return new Vector3(Div(p.x, _ls.x), Div(p.y, _ls.y), Div(p.z, _ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        // path of child names separated by '/'
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var n in path.Split('/'))
            {
                t = t._children.Find(c => c.name == n);
                if (t is null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        // self space, scale ignored
        public void Translate(Vector3 v) => position += rotation * v;
        public void Rotate(Vector3 axis, float angle) => localRotation = _lr * Quaternion.AngleAxis(angle, axis);
        public void Rotate(Vector3 eulers) => localRotation = _lr * Quaternion.Euler(eulers);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
