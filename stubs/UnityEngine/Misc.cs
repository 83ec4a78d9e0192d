// Stand-in for Unity's engine API (not the real engine): camera, 2D physics, animator, renderers, particles, assets, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Minimal camera, collider, animator, renderer, particle and asset types that keep only the
    /// state read back through their members; Animator timing comes from EngineHost.now and Camera
    /// conversions from Screen and the camera's transform.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        // the enabled camera of an active object tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (var g in EngineHost.objs)
                    if (g.running && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>
        /// Always uses orthographic maths, whatever the orthographic field holds, whereas Unity
        /// projects through a perspective frustum when the camera is not orthographic.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    // physics is not rebuilt: rays hit nothing
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) => default;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;
        internal AnimatorStateInfo(string name, float t) { _name = name; normalizedTime = t; }
        public float normalizedTime { get; }
        public bool IsName(string name) => name == _name || name == "Base Layer." + _name;
    }

    // a state set by Play/CrossFade runs for one second of game time (a blank clip)
    public class Animator : Behaviour
    {
        string _stateName;
        double _start;
        List<AnimatorControllerParameter> _params = new List<AnimatorControllerParameter>();
        Dictionary<string, float> _values = new Dictionary<string, float>();
        public float speed = 1f;

        public AnimatorControllerParameter[] parameters => _params.ToArray();
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            _params.Add(new AnimatorControllerParameter { name = name, type = type });
            _values[name] = 0;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            _stateName = stateName;
            _start = EngineHost.now - normalizedTime;
        }
        /// <summary>
        /// Jumps straight to the new state and ignores transitionDuration, unlike Unity, which
        /// blends from the current state over that duration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Play(stateName, layer);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(_stateName, (float)((EngineHost.now - _start) * speed));

        public void SetBool(string name, bool value) => Set(name, value ? 1 : 0);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public bool GetBool(string name) => Get(name) != 0;
        public float GetFloat(string name) => Get(name);
        public int GetInteger(string name) => (int)Get(name);

        void Set(string n, float v)
        {
            if (_values.ContainsKey(n)) _values[n] = v;
            else Debug.LogWarning("Parameter '" + n + "' does not exist.");
        }
        float Get(string n) => _values.TryGetValue(n, out var v) ? v : 0;

        internal override void Cloned() { _values = new Dictionary<string, float>(_values); }
    }

    public class Material : Object
    {
        Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source) { name = source.name; _colors = new Dictionary<string, Color>(source._colors); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : Color.white;
    }

    // not rebuilt: keeps a material (with its colours) per renderer
    public class Renderer : Component
    {
        Material _material;
        public bool enabled = true;
        public Material material { get => _material ??= new Material(); set => _material = value; }
        internal override void Cloned() { if (!(_material is null)) _material = new Material(_material); }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        bool _playing;
        public bool isPlaying => _playing;
        public void Play(bool withChildren = true) => SetPlaying(true, withChildren);
        public void Stop(bool withChildren = true) => SetPlaying(false, withChildren);
        void SetPlaying(bool v, bool children)
        {
            foreach (var p in children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p._playing = v;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        public TextAsset(byte[] bytes) { _bytes = bytes; }
        public byte[] bytes => _bytes;
        public string text => new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true).ReadToEnd();
    }

    // only dead code loads bundles
    public class AssetBundle : Object
    {
        /// <summary>
        /// Returns null for every name and type, unlike Unity, which returns the named asset when
        /// the bundle holds one.
        /// </summary>
        public Object LoadAsset(string name, Type type) => null;
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum Space { World = 0, Self = 1 }
}
