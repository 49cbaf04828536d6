/*
 * Provides one shared instance of a component type T through the protected mInstance property. The
 * getter reuses the cached instance, or else searches the scene. A single match is adopted and
 * renamed after T. Several matches are logged and all destroyed. After that, or when none exist, a
 * new GameObject carrying T is created and kept across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T _mInstance;

    protected static Singleton<T> mInstance
    {
        get
        {
            if (!_mInstance)
            {
                T[] managers = FindObjectsOfType(typeof(T)) as T[];
                if (managers.Length != 0)
                {
                    if (managers.Length == 1)
                    {
                        _mInstance = managers[0];
                        _mInstance.gameObject.name = typeof(T).Name;
                        return _mInstance;
                    }
                    else
                    {
                        Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
                        foreach (T manager in managers)
                        {
                            Destroy(manager.gameObject);
                        }
                    }
                }
                GameObject _mGameObject = new GameObject(typeof(T).Name, typeof(T));
                _mInstance = _mGameObject.GetComponent<T>();
                DontDestroyOnLoad(_mGameObject);
            }
            return _mInstance;
        }
        set
        {
            // A value that is not a T stores null, so the next get searches the scene again.
            _mInstance = value as T;
        }
    }
}
