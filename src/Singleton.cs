/*
 * Generic base that keeps one persistent instance of T. Awake adopts the first T found in the
 * scene, destroys the GameObject of any later duplicate, and marks the survivor DontDestroyOnLoad.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T _instance;

    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (!Instance)
        {
            _instance = (T)FindObjectOfType(typeof(T));
        }

        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
    }
}
