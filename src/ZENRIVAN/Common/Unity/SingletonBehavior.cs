using UnityEngine;

namespace ZENRIVAN.Common.Unity
{
    /// <summary>
    /// A MonoBehaviour with one live instance, made on a new GameObject on first use when none was
    /// placed in the scene. A second instance destroys its GameObject on Awake.
    /// </summary>
    public class SingletonBehavior<T> : MonoBehaviour where T : SingletonBehavior<T>
    {
        private static readonly object InstanceLock = new object();
        private static T _instance;

        public static T Instance
        {
            get
            {
                lock (InstanceLock)
                {
                    if (_instance == null)
                    {
                        var gameObject = new GameObject(typeof(T).Name);
                        _instance = gameObject.AddComponent<T>();
                    }

                    return _instance;
                }
            }
        }

        public static bool HasInstance
        {
            get { return _instance != null; }
        }

        protected virtual void Awake()
        {
            lock (InstanceLock)
            {
                if (_instance == null)
                {
                    _instance = (T) this;
                }
                else if (_instance != this)
                {
                    Destroy(gameObject);
                }
            }
        }

        protected virtual void OnDestroy()
        {
            lock (InstanceLock)
            {
                if (_instance == this)
                    _instance = null;
            }
        }
    }
}
