/*
 * Gives a component type one shared instance. Instance returns the cached object; otherwise it
 * finds one in the scene, and otherwise it creates a new GameObject carrying the component. In
 * Awake the first instance registers itself, and any later instance destroys its whole GameObject.
 */
using UnityEngine;

namespace Elite.Data
{
    public class EliteNewSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject().AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
            else
            {
                if (this != _instance)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
