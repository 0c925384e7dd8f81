/*
 * Sets up and tears down a local, non-networked boss fight. Enabling recentres the parent on the
 * ring, spawns a fresh local player copy, a timer and a challenge instance, and switches the ring
 * layers; disabling switches them back. The spawned player's death leads to BossDone, which
 * removes the timer and challenge, turns networking back on and reports or relocates the result.
 * IN_BOSS_FIGHT is a static flag also cleared by BossParent.
 */
using Landfall.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class BossFightHandler : MonoBehaviour
{
	public GameObject timerObj;
	public static bool IN_BOSS_FIGHT;
	public GameObject challengeObject;

	private GameObject currentChallengeObject;

	[SerializeField]
    GameObject m_BossPlayer;

    GameObject m_SpawnedBossPlayer;


    public int currentDif;

	GameObject currentTimer;

	public void SetCurrentDif(int dif)
	{
		currentDif = dif;
	}

    void OnEnable()
    {
		if (TheRing.Instance)
		{
			// Only x and z follow the white ring; the parent keeps its own height.
			transform.parent.position = new Vector3(TheRing.Instance.currentWhiteRingPosition.x, transform.parent.position.y, TheRing.Instance.currentWhiteRingPosition.z);
		}

		SpawnLocalPlayer();

		currentTimer = Instantiate(timerObj);
		currentTimer.SetActive(true);

		SpawnBosses();

		if (TheRing.Instance)
			TheRing.Instance.ToggleLayers(18);
	}

	void OnDisable()
	{
		if (TheRing.Instance)
			TheRing.Instance.ToggleLayers(0);
	}

	public void DestroyPlayer()
	{
		if (m_SpawnedBossPlayer != null)
			Destroy(m_SpawnedBossPlayer);
	}

	public Vector3 GetCurrentPlayerPosition()
	{
		return m_BossPlayer.transform.position + Vector3.down * 200;
	}

	public Vector3 GetCurrentPlayerRotation()
	{
		return Vector3.forward;
	}

	private void SpawnLocalPlayer()
    {
		// Any earlier spawned copy is destroyed first, so at most one boss-fight player exists per
		// handler.
		DestroyPlayer();
		IN_BOSS_FIGHT = true;
		PhotonServerConnector.SetNetworkMatch(false);
		m_SpawnedBossPlayer = Instantiate(m_BossPlayer, m_BossPlayer.transform.position, m_BossPlayer.transform.rotation);
		m_SpawnedBossPlayer.GetComponent<Player>().Initialize(true);
        var deathHandler = m_SpawnedBossPlayer.GetComponent<PlayerDeath>();
        deathHandler.DieAction += OnPlayerDead;
        var gearHandler = m_SpawnedBossPlayer.GetComponent<CharacterGearHandler>();
        if (gearHandler == null)
        {
            Debug.LogError("No GearHandler can be found on player: " + PhotonServerConnector.PlayerName, m_SpawnedBossPlayer);
            return;
        }
        gearHandler.RemoveAllGear();

        m_SpawnedBossPlayer.SetActive(true);
    }

    private void SpawnBosses()
    {
		currentChallengeObject = Instantiate(challengeObject, challengeObject.transform.position, challengeObject.transform.rotation, challengeObject.transform.parent);
		currentChallengeObject.SetActive(true);
	}    

    private void OnPlayerDead()
    {
		// currentDif -1 ends at once as a loss; any other value reports a win after 6 unscaled
		// seconds, because WaitForSecondsRealtime ignores time scale.
		if (currentDif == -1)
		{
			BossDone(false);
			DestroyPlayer();
			return;
		}
		StartCoroutine(WaitThen(6f, () => BossDone(true)));
	}

	private IEnumerator WaitThen(float seconds, Action action)
    {
        yield return new WaitForSecondsRealtime(seconds);
        action();
    }

    public void BossDone(bool win)
	{
		if (currentTimer != null)
			Destroy(currentTimer);

		// Networking is switched back on before the check, so the branch follows whatever
		// IsNetworkMatch reports after that call.
		PhotonServerConnector.SetNetworkMatch(true);

		if (PhotonServerConnector.IsNetworkMatch)
			PhotonServerHandler.instance.SendBossResultToServer(win, (byte)currentDif);
		else
			Player.localPlayer.MovePlayer(new Vector3(0, 577, -125));
     
        // Only a loss clears IN_BOSS_FIGHT and disables the boss through BossParent; a win leaves
        // both as they are here.
        if (!win)
        {
            IN_BOSS_FIGHT = false;
            GetComponentInParent<BossParent>().DisableBoss();
        }

		if (currentChallengeObject)
			Destroy(currentChallengeObject);
	}

	public void BossFightStart()
	{

	}

	public void EnterUnderWorld()
	{
	
	}

	public void CancelBossFight()
	{
		
	}
}
