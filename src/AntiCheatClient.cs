/*
 * Wraps a native anti-tamper client in static state and drives it from a singleton MonoBehaviour.
 * ACDeinitialize calls AntiCheatClient.Update every frame and Deinitialize on quit. The status
 * callback only records work in static fields: a pending data-channel request or a teardown flag.
 * Update acts on those later, forwarding the request through the server handler set by
 * SetServerHandler. If Initialize has not succeeded, EstablishSession shows a launch-failure
 * message and disconnects instead.
 */
using System;
using System.Text;
using UnityEngine;
using static equ8.client;

public class ACDeinitialize : Singleton<ACDeinitialize>
{
    protected override void Awake()
    {
        base.Awake();
    }

    // Update is called once per frame
    void Update()
    {
        AntiCheatClient.Update();
    }

    void OnApplicationQuit()
    {
        AntiCheatClient.Deinitialize();
    }
}

public class AntiCheatClient
{
    private static bool m_initialized;
    private static Landfall.Network.PhotonServerHandler m_serverHandler;

    private static byte[] m_dataChannelRequest;
    private static bool DEBUG_LOG = false;

    private static bool m_tearDown = false;
    private static bool m_didTearDown = false;
    private static bool m_sessionEstablished = false;

    public static void Initialize()
    {
        // Once a successful initialization is recorded, repeat calls do nothing; a failed attempt
        // leaves the flag false, so a later call can retry.
        if (m_initialized)
        {
            return;
        }

        if (DEBUG_LOG)
            Debug.Log("[ACClient] Initializing Anti cheat");

        //Initializes the EQU8 client
        if (equ8_client_initialize(equ8_status_callback) != 0x1C820000)
        {
            /* Failed to initialize the anti-tamper. */
            if (DEBUG_LOG)
                Debug.Log("[ACClient] Failure initializing EQU8 client!");
            return;
        }

        if (DEBUG_LOG)
            Debug.Log("[ACClient] Successfully initialized EQU8.");

        // Only the exact success code from the native initializer reaches this line; any other
        // result leaves the client uninitialized, which later makes EstablishSession refuse the
        // session.
        m_initialized = true;
    }

    public static void SetServerHandler(Landfall.Network.PhotonServerHandler handler)
    {
        m_serverHandler = handler;
    }

    /// <summary>
    /// Called by the native client; it only stores state and returns, leaving the network send and
    /// all UI work to Update.
    /// </summary>
    public static void equ8_status_callback(equ8_status status, int error)
    {
        if (DEBUG_LOG)
            Debug.Log("[ACClient] STATUS CALLBACK!");

        if (status == equ8_status.EQU8_REQUEST_DATA_CHANNEL)
        {
            if(DEBUG_LOG)
                Debug.Log("[ACClient] Preparing to get data channel");
            /* The client expects us to request a data channel to the server. */
            easy_get_data_channel_request(ref m_dataChannelRequest);

            return;
        }

        if (status == equ8_status.EQU8_OK)
        {
            if (DEBUG_LOG)
                Debug.Log("[ACClient] No status!");
            return;
        }


        if (status == equ8_status.EQU8_AGENT_TERMINATED)
        {
            if(DEBUG_LOG)
                Debug.Log("[ACClient] ACClient was terminated unexpectedly!");
            // Teardown is deferred: Update shows the failure message and disconnects, but only
            // while a session is established.
            m_tearDown = true;
            return;
        }

        if (DEBUG_LOG)
            Debug.LogError("[ACClient] Failure Status/Code: " + status.ToString() + "/" + error);
    }

    public static void Update()
    {
        // SetServerHandler must have been called before a request arrives, because the handler is
        // used here without a null check; clearing the buffer afterwards sends each request once.
        if (m_dataChannelRequest != null)
        {
            m_serverHandler.ClientSendACDataChannelRequest(m_dataChannelRequest);
            m_dataChannelRequest = null;

            if (DEBUG_LOG)
                Debug.Log("[ACClient] Sent AC data to server!");
        }

        // m_didTearDown latches, so the quit prompt and disconnect happen at most once even though
        // m_tearDown stays set.
        if (m_tearDown && !m_didTearDown && m_sessionEstablished)
        {
            m_didTearDown = true;
            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.AC_LAUNCH_FAILURE,
                () => Application.Quit());

            if (m_serverHandler != null)
                m_serverHandler.Disconnect(false);
        }
    }

    public static void CloseSession()
    {
        // Clearing the flag first stops Update from starting a teardown for a session that is
        // being closed.
        m_sessionEstablished = false;
        equ8_client_close_session();
        if (DEBUG_LOG)
            Debug.Log("[ACClient] Closing Session");
    }

    public static ulong InvalidateCache(UInt64 cacheState)
    {
        if (DEBUG_LOG)
            Debug.Log("[ACClient] Invalidating Cache: " + cacheState);
        ulong returnedCacheState = equ8_client_invalidate_caches(cacheState);
        if (DEBUG_LOG)
            Debug.Log("[ACClient] Cache Invalidated: " + returnedCacheState);

        return returnedCacheState;
    }


    public static void EstablishSession(byte[] data)
    {
        // Without a prior successful Initialize, the session cannot start, so the player is shown
        // the failure message and the server connection is dropped instead.
        if (!m_initialized)
        {
            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.AC_LAUNCH_FAILURE,
               () => Application.Quit());

            if (m_serverHandler != null)
                m_serverHandler.Disconnect(false);

            return;
        }

        equ8_client_establish_session(data, data.Length);

        m_sessionEstablished = true;

        if (DEBUG_LOG)
        {
            Debug.Log("[ACClient] Session established with server! with bytes: ");
            PrintByteArray(data);
        }
    }

    /// <summary>
    /// Formats bytes as a C# array literal; for example, {1, 2} becomes "new byte[] { 1, 2, }".
    /// </summary>
    public static void PrintByteArray(byte[] bytes)
    {
        var sb = new StringBuilder("new byte[] { ");
        foreach (var b in bytes)
        {
            sb.Append(b + ", ");
        }
        sb.Append("}");
        Debug.Log(sb.ToString());
    }

    public static void Deinitialize()
    {
        // The guard means a quit without a successful Initialize never calls the native
        // deinitializer.
        if (m_initialized)
        {
            m_initialized = false;
            equ8_client_deinitialize();
            if (DEBUG_LOG)
                Debug.Log("[ACClient] Deinitialized.");
        }
    }
}
