/*
 * Lets a player revive a downed teammate. Locally, Update pulls the reviver's hand toward the
 * target hip through ReachOutBehaviour and heals while within 3 units, calling Ressurect at 99.9
 * health. In network matches, start, finish and stop go to PhotonServerHandler, and the Network
 * methods apply the results on the reviver and on the revived player. The revived player's
 * instance also raises its own health while helped up, unless isBeingLocallyRessed shows the
 * reviver on this client already does it.
 */
using Landfall.Network;
using UnityEngine;

public class Resurection : MonoBehaviour
{
    [HideInInspector]
    public PlayerDeath ressTarget;
    [HideInInspector]
    public Transform ressHip;
    [HideInInspector]
    public float ressCounter;
    [HideInInspector]
    public bool isRessing;
    ReachOutBehaviour reach;
    HasControl m_HasControl;
    ProgressBar progressBar;
    bool m_IsNetworkMatch;

    /// <summary>
    /// Teammates of the local player, refreshed whenever the server reports player updates; it
    /// stays null unless this instance is the controlled one in a network match.
    /// </summary>
    TABGPlayerClient[] m_Teammates;
    PhotonServerHandler m_ServerHandler;
    Transform m_LocalHip;

    /// <summary>
    /// Server player index of the teammate being revived; it is passed to StartReviving,
    /// FinishedReviving and StopReviving.
    /// </summary>
    byte m_RevingPlayer;

    [HideInInspector]
    public bool isBeingLocallyRessed;
    PlayerDeath m_PlayerDeath;

    void Start()
    {
        reach = GetComponent<ReachOutBehaviour>();
        m_HasControl = GetComponent<HasControl>();
        // Without an InventoryUI instance Start stops here, leaving m_PlayerDeath and all network
        // fields unset.
        if (!InventoryUI.instance)
        {
            return;
        }
        progressBar = InventoryUI.instance.GetComponentInChildren<ProgressBar>(true);

        m_PlayerDeath = GetComponent<PlayerDeath>();

        m_IsNetworkMatch = PhotonServerConnector.IsNetworkMatch;

        if (m_IsNetworkMatch && m_HasControl.hasControl)
        {
            m_ServerHandler = FindObjectOfType<PhotonServerHandler>();
            m_LocalHip = m_ServerHandler.LocalPlayer.PlayerHip;
            m_ServerHandler.AddOnPlayersUpdatedAction(OnTeamMatesUpdated);
            m_Teammates = m_ServerHandler.GetTeamMates(false, false);
        }
    }

    void OnTeamMatesUpdated() {
        m_Teammates = m_ServerHandler.GetTeamMates(false, false);
    }

    /// <summary>
    /// Matches by player GameObject; null means the player is not a teammate.
    /// </summary>
    public TABGPlayerClient GetTeammate(Player player) {
        for (int i = 0; i < m_Teammates.Length; i++)
        {
            if (m_Teammates[i].PlayerObject == player.gameObject) {
                return m_Teammates[i];
            }
        }

        return null;
    }

    public void RequestRessurection(Player player) {
        if (player.m_playerDeath) {
            // A network revive only sends a StartReviving request here and changes no local revive
            // state.
            if (m_IsNetworkMatch) {
                TABGPlayerClient teammate = GetTeammate(player);

                if (teammate == null) {
                    Debug.LogWarning("Trying to ress enemy! But why?");
                    return;
                }
                m_RevingPlayer = teammate.PlayerIndex;

                m_ServerHandler.StartReviving(m_RevingPlayer);
            } else {
                var hip = player.m_hip.transform;
                StartRessing(hip);
            }
        }
    }

    void Update()
    {
        // Only the controlling client drives the reach and the healing; the branch below covers
        // the downed player's own side.
        if (isRessing && m_HasControl.hasControl)
        {
            float distance = reach.Reach(ressHip);
            // Heals 10 per second while the hand is within 3 units, so from 0 health the revive
            // finishes after about 9.99 seconds. Moving away stops the progress bar but keeps the
            // health gained.
            if (distance < 3)
            {
                ressTarget.health += 10 * Time.deltaTime;
                if (ressTarget.health >= 99.9f) FinishResurection();
            }
            else if (progressBar)
            {
                progressBar.StopAllProgress("");
            }
        }
        else if (m_PlayerDeath && m_PlayerDeath.isBeingHelpedUp) {
            // This client's reviver already adds health to this player, so adding it here too
            // would double the rate.
            if (isBeingLocallyRessed || !m_IsNetworkMatch) {
                return;
            }

            m_PlayerDeath.health += 10 * Time.deltaTime;
        }
    }

    void FinishResurection()
    {
        // isRessing stays true here; NetworkFinishedRessing clears it and revives the target.
        if (m_IsNetworkMatch) {
            m_ServerHandler.FinishedReviving(m_RevingPlayer);
            return;
        }

        isRessing = false;
        ressTarget.Ressurect();
        if (progressBar)
        {
            progressBar.StopAllProgress("");
        }
    }

    /// <summary>
    /// Returns the teammate nearest the local hip if it is within 2 units, downed and not dead; a
    /// missing or empty list gives null.
    /// </summary>
    TABGPlayerClient GetNearestTeammate()
    {
        if (m_Teammates == null) {
            return null;
        }

        float minDistance = Mathf.Infinity;
        int length = m_Teammates.Length;
        TABGPlayerClient nearestMate = null;

        for (int i = 0; i < length; i++)
        {
            float dist = Vector3.Distance(m_Teammates[i].PlayerPosition, m_LocalHip.position);

            if (dist < minDistance)
            {
                nearestMate = m_Teammates[i];
                minDistance = dist;
            }
        }

        if (minDistance < 2)
        {
            if (!nearestMate.IsDowned || nearestMate.IsDead) {
                return null;
            }
            return nearestMate;
        }

        return null;
    }

    void StartRessing(Transform target)
    {
        // New targets are ignored while a revive runs. The PlayerDeath comes from the root of the
        // hip's object.
        if (isRessing) return;
        ressHip = target;
        ressTarget = ((Component)target.root).GetComponent<PlayerDeath>();
        ressTarget.isBeingHelpedUp = true;
        isRessing = true;
        
    }

    public void StopRessing()
    {
        ressTarget.isBeingHelpedUp = false;
        isRessing = false;
        ressCounter = 0;

        // Tells the server to stop reviving the stored player index.
        if (PhotonServerConnector.IsNetworkMatch) {
            m_ServerHandler.StopReviving(m_RevingPlayer);
        }
    }


    /// <summary>
    /// Called on the reviver with the target hip; it sets the given start health before the local
    /// revive begins. On the controlling client it marks the target, so the target's own Update
    /// skips healing.
    /// </summary>
    public void NetworkStartRessing(Transform target, float startHealth) {

        if (m_HasControl.hasControl) {
            
            ((Component)target.root).GetComponent<Resurection>().isBeingLocallyRessed = true;
        }
        ((Component)target.root).GetComponent<PlayerDeath>().health = startHealth;
        Debug.Log("Network STart ressing: ");
        StartRessing(target);
    }

    /// <summary>
    /// Revives the given object and clears the mark set in NetworkStartRessing.
    /// </summary>
    public void NetworkFinishedRessing(GameObject t) {
        Debug.Log("Finished ressing!");

        isRessing = false;
        t.GetComponent<PlayerDeath>().Ressurect();
        progressBar.StopAllProgress("");

        ((Component)t.transform.root).GetComponent<Resurection>().isBeingLocallyRessed = false;
    }

    public void NetworkStopBeingRessed() {
        m_PlayerDeath.isBeingHelpedUp = false;
        isBeingLocallyRessed = false;
    }

    /// <summary>
    /// Called for the downed player; Update then raises health from startHealth at 10 per second.
    /// </summary>
    public void NetworkStartBeingRessed(float startHealth) {
        m_PlayerDeath.isBeingHelpedUp = true;
        m_PlayerDeath.health = startHealth;
    }
}
