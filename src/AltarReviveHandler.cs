/*
 * Runs a timed revive ritual at an altar. StartSummoning launches the Summon coroutine, which
 * raises progress each frame until summonTime has passed. LateUpdate and FixedUpdate supply two
 * cancel signals: hip travel in movementAmount, and a hand distance to the current altar from
 * ReachOutBehaviour. Both are only tracked once progress passes 0.1. A finished ritual in a
 * network match sends a teammate revive request only if a soul is held, and every exit path clears
 * isSummoning and progress and reports to the progress bar.
 */
using System.Collections;
using Landfall.Network;
using UnityEngine;


public class AltarReviveHandler : MonoBehaviour
{
    private PlayerDeath playerDeath;
    public bool isSummoning;
    public float progress;
    private float movementAmount;
    private float handDistance;
    private Vector3 LastPos;
    private ReachOutBehaviour reach;
    private Transform hip;
    private ProgressBar progressBar;
    private Player player;
    private NetworkPlayer m_NetworkPlayer;
    private Transform m_CurrentAltar;

    private void Start()
    {
        this.playerDeath = base.GetComponent<PlayerDeath>();
        this.reach = base.GetComponent<ReachOutBehaviour>();
        this.hip = base.GetComponentInChildren<Hip>().transform;
        InventoryUI instance = InventoryUI.instance;
        if (instance)
        {
            this.progressBar = instance.GetComponentInChildren<ProgressBar>();
        }

        player = GetComponent<Player>();
        m_NetworkPlayer = GetComponent<NetworkPlayer>();
    }

    private void LateUpdate()
    {
        if (this.progress > 0.1f)
        {
            // Travel is summed only after the first tenth of progress, but LastPos is refreshed
            // every frame below, so the first distance counted is one frame's movement rather than
            // everything moved since summoning began.
            this.movementAmount += Vector3.Distance(this.hip.position, this.LastPos);
            this.handDistance = this.reach.Reach(m_CurrentAltar);
        }
        this.LastPos = this.hip.position;
    }

    private void FixedUpdate()
    {
        // Decays travel every physics step: a burst of 1.0 falls to 0.65, then about 0.42 a step
        // later, so only sustained motion keeps the total above the 0.5 cancel limit in Summon.
        this.movementAmount *= 0.65f;
    }

    public void StartSummoning(float summonTime, Transform altar, bool teamMate)
    {
        if (isSummoning)
            return;
        
        // Clearing both cancel signals stops values left over from an earlier ritual from
        // cancelling the new one on its first frame.
        this.movementAmount = 0f;
        this.handDistance = 0f;
        StartCoroutine(Summon(summonTime, altar, teamMate));
    }

    private IEnumerator Summon(float summonTime, Transform altar, bool teamMate)
    {
        if (this.isSummoning)
            yield break;
        
        m_CurrentAltar = altar;
        InventoryUI.StartUsingItem(9);
        float t = 0f;
        this.isSummoning = true;
        while (t < summonTime && this.isSummoning)
        {
            if (this.movementAmount > 0.5f || this.handDistance > 4f)
            {
                this.progressBar.StopAllProgress("Canceled");
                this.isSummoning = false;
                this.progress = 0f;

                yield break;
            }
            t += Time.deltaTime;
            // Example: with summonTime 3 and t at 1.5, progress is 0.5; once progress passes 0.1,
            // LateUpdate starts tracking movement and reach.
            this.progress = t / summonTime;
            yield return null;
        }

        if (PhotonServerConnector.IsNetworkMatch)
        {
            // The soul count comes from the local player's inventory, not this component's player,
            // and a count of zero aborts without sending a revive request.
            if (Player.localPlayer.m_inventory.GetCountOfSoulsInInventory() <= 0)
            {
                Debug.LogError("No soul in bag!??");
                this.isSummoning = false;
                this.progress = 0f;
                this.progressBar.StopAllProgress("No Soul!");
                yield break;
            }
            
            Debug.Log("Finished summonig");
            if (teamMate)
            {
                this.m_NetworkPlayer.RequestSummonFriendsBackToLife();
            }
            this.isSummoning = false;
            this.progress = 0f;
            this.progressBar.StopAllProgress("Done!");
            yield break; 
        }
        this.isSummoning = false;
        this.progress = 0f;
        this.progressBar.StopAllProgress("Done!");
    }
}
