// Stand-in for Unity's engine API (not the real engine): MonoBehaviour messages by reflection, Invoke timers, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Sync sends Awake the first time the object runs, then OnEnable or OnDisable whenever its
    /// running-and-enabled state flips, and stops every coroutine while it is not running. Messages
    /// are found by name through cached reflection and start a coroutine when they return an
    /// enumerator. Invoke timers and coroutines advance only when RunInvokes and RunCoroutines are
    /// called, and each coroutine keeps a stack of nested enumerators that Step drives until one
    /// yields a wait.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awake, _on, _started;
        internal List<Coroutine> _cos = new List<Coroutine>();
        internal List<Inv> _inv = new List<Inv>();
        internal class Inv { public string n; public double due; public float rate; }

        public static void print(object message) => Debug.Log(message);

        internal override void Cloned()
        {
            _awake = _on = _started = false;
            _cos = new List<Coroutine>();
            _inv = new List<Inv>();
        }

        bool running => _state == 0 && gameObject.running;

        internal void Sync()
        {
            if (running && !_awake) { _awake = true; Send("Awake", null); }
            bool on = running && enabled;
            if (on != _on) { _on = on; Send(on ? "OnEnable" : "OnDisable", null); }
            if (!running) StopAllCoroutines();
        }

        static readonly Dictionary<(Type, string, Type), MethodInfo> _cache = new Dictionary<(Type, string, Type), MethodInfo>();

        // the most derived method of that name; with an argument, a one-parameter overload that takes it first
        static MethodInfo Find(Type t, string n, Type arg)
        {
            if (_cache.TryGetValue((t, n, arg), out var r)) return r;
            MethodInfo zero = null, one = null;
            for (var c = t; zero == null && one == null && c != typeof(MonoBehaviour); c = c.BaseType)
                foreach (var m in c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != n || m.IsGenericMethodDefinition) continue;
                    var p = m.GetParameters();
                    if (p.Length == 0) zero = m;
                    else if (p.Length == 1 && (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsAssignableFrom(arg))) one = m;
                }
            r = arg != null ? one ?? zero : zero ?? one;
            _cache[(t, n, arg)] = r;
            return r;
        }

        internal bool Send(string n, object arg)
        {
            var m = Find(GetType(), n, arg?.GetType());
            if (m == null) return false;
            try
            {
                if (m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e && running) StartCoroutine(e);
            }
            catch (TargetInvocationException x) { EngineHost.Exception(x.InnerException ?? x); }
            return true;
        }

        // timers run on game time, also while the object is inactive
        public void Invoke(string methodName, float time) => _inv.Add(new Inv { n = methodName, due = EngineHost.now + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => _inv.Add(new Inv { n = methodName, due = EngineHost.now + time, rate = repeatRate });
        public void CancelInvoke() => _inv.Clear();
        public void CancelInvoke(string methodName) => _inv.RemoveAll(i => i.n == methodName);
        public bool IsInvoking() => _inv.Count > 0;
        public bool IsInvoking(string methodName) => _inv.Exists(i => i.n == methodName);

        internal void RunInvokes()
        {
            foreach (var i in _inv.ToArray())
                while (_state == 0 && _inv.Contains(i) && i.due <= EngineHost.now + 1e-5)
                {
                    if (i.rate > 0) i.due += i.rate; else _inv.Remove(i);
                    Send(i.n, null);
                }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!running)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine();
            c.st.Push(routine);
            _cos.Add(c);
            Step(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            _cos.Remove(routine);
        }
        public void StopAllCoroutines()
        {
            foreach (var c in _cos) c.done = true;
            _cos.Clear();
        }

        internal void RunCoroutines()
        {
            foreach (var c in _cos.ToArray())
                if (!c.done && c.frame < Time.frameCount && c.until <= EngineHost.now + 1e-5 && (c.wait == null || c.wait.done)) Step(c);
        }

        void Step(Coroutine c)
        {
            while (c.st.Count > 0)
            {
                var e = c.st.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { EngineHost.Exception(x); c.st.Clear(); break; }
                if (c.done) return;
                if (!more) { c.st.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator inner) { c.st.Push(inner); continue; }
                c.frame = Time.frameCount;
                c.until = y is WaitForSeconds w ? EngineHost.now + w.s : 0;
                c.wait = y as Coroutine;
                return;
            }
            c.done = true;
            _cos.Remove(c);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> st = new Stack<IEnumerator>();
        internal int frame;
        internal double until;
        internal Coroutine wait;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float s;
        public WaitForSeconds(float seconds) { s = seconds; }
    }
}
