/*
 * Instance adds T to a new object named after T whenever none is cached or the cached one was
 * destroyed; a T placed in the scene is never picked up.
 */
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 单例基类：首次访问时创建承载它的对象
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T _instance;

        public static T Instance {
            get {
                if(_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return _instance;
            }
        }
    }
}
