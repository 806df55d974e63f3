using UnityEngine;

/// <summary>
/// Scene-independent singleton; Instance creates an empty host object if none is found.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : Component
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
                    GameObject host = new GameObject();
                    _instance = host.AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // The first instance to wake claims the slot (or keeps it, when Instance found it before
        // it woke) and survives scene loads; later copies destroy their whole GameObject.
        if (_instance == null || _instance == this)
        {
            _instance = this as T;
            DontDestroyOnLoad(transform.gameObject);
        }
        else
        {
            if (this != _instance)
            {
                Destroy(gameObject);
            }
        }
    }
}
