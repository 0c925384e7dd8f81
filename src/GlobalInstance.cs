/*
 * Gives lazy single-instance access for a MonoBehaviour type T. The first read of Instance finds
 * an existing T in the scene or creates a GameObject holding one, and caches it in static fields
 * that are separate for each T.
 */
using UnityEngine;

public class GlobalInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    public static bool HasInstance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return false;
            }
            return _instance != null;
        }
    }

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                return null;
            }
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    // When more than one T exists, the found one is returned and nothing new is
                    // created; with one or none the code falls through.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();
                    }
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// Destroying any T object clears the cached reference, so the next Instance read searches the
    /// scene again.
    /// </summary>
    public void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Nothing here clears this flag, so once quitting starts, Instance returns null and
    /// HasInstance returns false rather than creating a new object.
    /// </summary>
    private void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
