using UnityEngine;

namespace ZenveZa
{
    /// <summary>
    /// Scene singleton: Instance finds the scene's object lazily; the first Awake claims the slot
    /// and a duplicate destroys itself. Nothing is kept across scene loads.
    /// </summary>
    public class SgkSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }
    }
}
