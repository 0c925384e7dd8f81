// Stand-in for the Steamworks.NET integration's SteamManager: a component, created on first use and
// kept across scenes, that starts the Steam client (SteamAPI.Init) and pumps its callbacks every frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_Instance;
    private bool m_Initialized;

    public static bool Initialized => Instance.m_Initialized;

    private static SteamManager Instance
    {
        get
        {
            // An engine reset forgets the scene's objects without destroying them, so look the
            // instance up among the live ones.
            if (s_Instance == null || System.Array.IndexOf(FindObjectsOfType<SteamManager>(), s_Instance) < 0)
            {
                s_Instance = null;
                new GameObject("SteamManager").AddComponent<SteamManager>();
            }
            return s_Instance;
        }
    }

    private void Awake()
    {
        if (s_Instance != null && s_Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_Instance = this;
        DontDestroyOnLoad(gameObject);
        m_Initialized = SteamAPI.Init();
        if (!m_Initialized) Debug.LogError("[Steamworks.NET] SteamAPI.Init() failed: no local Steam user in the backend settings.");
    }

    private void Update()
    {
        if (m_Initialized) SteamAPI.RunCallbacks();
    }

    private void OnDestroy()
    {
        if (s_Instance != this) return;
        s_Instance = null;
        if (m_Initialized) SteamAPI.Shutdown();
    }
}
