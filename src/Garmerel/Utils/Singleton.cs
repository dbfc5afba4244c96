using UnityEngine;

namespace Garmerel.Utils
{
    /// <summary>
    /// Base of the one-per-scene managers: Instance is the live one, found in the scene or made on first use.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        private void Awake()
        {
            _instance = this as T;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
