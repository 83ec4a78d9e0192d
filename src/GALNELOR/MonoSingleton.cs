/*
 * Gives each component type T a single instance that is created on demand. Reading Instance when
 * none exists makes a new GameObject named after T and adds T to it. SafeRelease calls Release,
 * which by default destroys that GameObject, and then clears the static reference so the next read
 * builds a fresh one.
 */
using UnityEngine;

// 挂在同名物体上的单例组件，没有或已销毁时创建
namespace GALNELOR
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }

        public static void SafeRelease()
        {
            if (_instance != null)
            {
                _instance.Release();
            }
            _instance = null;
        }

        public virtual void Release()
        {
            Destroy(gameObject);
        }
    }
}
