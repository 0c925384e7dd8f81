/*
 * Tracks a bomb defuse driven by the server. NetworkStartDefusing fixes the start time, duration
 * and target. Each frame, Update checks on the controlling client that the target is within reach
 * distance 3. It updates Progress, or asks the server to stop when the player is out of reach.
 * NetworkFinishedDefusing ends the defuse and clears the progress bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PlayFab;
using Landfall.Network;

public class DefuseBombBehaviour : MonoBehaviour
{

    [HideInInspector] public Transform ressHip;
    [HideInInspector] public float ressCounter = 0;
    [HideInInspector] public bool isDefusing;
    ReachOutBehaviour reach;

    HasControl m_HasControl;

    [HideInInspector] public bool isBeingLocallyRessed = false;
    ProgressBar progressBar;
    bool m_IsNetworkMatch = false;
    PhotonServerHandler m_ServerHandler;
    Transform m_LocalHip;
    /// <summary>
    /// Absolute Time.time at which the defuse completes; set only by NetworkStartDefusing.
    /// </summary>
    float m_CompletionTime = 0;
    float m_BombDefuseTimer = 0;
    float m_StartTime = 0;

    public float Progress { get; private set; }

    void Start()
    {
        reach = GetComponent<ReachOutBehaviour>();
        m_HasControl = GetComponent<HasControl>();

        // Without an InventoryUI, the network handler and hip are never set up.
        if (!InventoryUI.instance)
        {
            return;
        }
        progressBar = InventoryUI.instance.GetComponentInChildren<ProgressBar>(true);

        m_IsNetworkMatch = PhotonServerConnector.IsNetworkMatch;

        if (m_IsNetworkMatch)
        {
            if (m_HasControl.hasControl)
            {
                m_ServerHandler = PhotonServerHandler.instance;

                m_LocalHip = m_ServerHandler.LocalPlayer.PlayerHip;
            }
        }
    }

    void Update()
    {
        if (isDefusing)
        {
            if (m_HasControl.hasControl)
            {
                // Distance from ReachOutBehaviour to the target hip; leaving 3 units requests a
                // stop every frame until the server ends the defuse.
                float dist = reach.Reach(ressHip);

                if (dist < 3)
                {
                    float timeCounted = Time.time - m_StartTime;
                    Progress = timeCounted / m_BombDefuseTimer;

                    if (Time.time >= m_CompletionTime)
                    {
                        FinishDefusing();
                    }
                }
                else
                {
                    StopRessing();
                }
            }
        }
    }

    /// <summary>
    /// In a network match this only logs; isDefusing is cleared later by NetworkFinishedDefusing.
    /// </summary>
    void FinishDefusing()
    {
        if (m_IsNetworkMatch)
        {
            Debug.Log("Done defusing");
            return;
        }
        isDefusing = false;

        if (progressBar)
        {
            progressBar.StopAllProgress("");
        }
    }

    /// <summary>
    /// A second start while defusing is ignored, though NetworkStartDefusing has already reset the
    /// timing.
    /// </summary>
    void StartDefusing(Transform target)
    {
        if (isDefusing)
        {
            return;
        }
        ressHip = target;

        isDefusing = true;
    }
    /// <summary>
    /// Only sends the stop request. isDefusing stays true until the server replies.
    /// </summary>
    public void StopRessing()
    {
        if (PhotonServerConnector.IsNetworkMatch)
        {
            m_ServerHandler.RequestStopDefuse();
        }
    }

    /// <summary>
    /// With Time.time at 10 and a 5 s timer, the defuse completes at 15.
    /// </summary>
    public void NetworkStartDefusing(Transform target, float defuseTimer)
    {
        m_StartTime = Time.time;
        m_BombDefuseTimer = defuseTimer;
        m_CompletionTime = m_StartTime + m_BombDefuseTimer;
        Debug.Log("Network STart defusing: " );
        StartDefusing(target);
    }

    public void NetworkFinishedDefusing(GameObject t)
    {
        Debug.Log("Finished defusing!");
        isDefusing = false;
        progressBar.StopAllProgress("");
    }
}
