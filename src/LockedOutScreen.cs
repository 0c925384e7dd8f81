/*
 * Starts either on startup, when m_playOnStartUp is set, or when the local player dies, and
 * switches the time mode through TimeHandler. It then counts unscaled seconds: after
 * m_closeDoorsAfter it activates every child, and after m_killAfter it kills the networked player,
 * sets a static flag for the door type and loads the menu scene. MainMenuLockedOut reads and
 * clears those flags when the menu starts.
 */
using Landfall.Network;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LockedOutScreen : MonoBehaviour
{
	public enum LockedDoorMode
	{
		Win,
		Death
	}

	private void Start()
	{
		LockedOutScreen.m_startMenuWithClosedDeathDoors = false;
		this.m_timeHandler = Player.localPlayer.GetComponent<TimeHandler>();
		this.m_death = Player.localPlayer.GetComponent<PlayerDeath>();
		this.m_netPlayer = Player.localPlayer.GetComponent<NetworkPlayer>();
		if (this.m_playOnStartUp)
		{
			this.Play();
		}
	}

	public void Play()
	{
		this.m_timeHandler.ChangeTimeMode(this.m_transition, this.m_duration);
		this.m_play = true;
	}

	private void Update()
	{
		// Death calls Play only once, because m_play stays true afterwards.
		if (this.m_death.dead && !this.m_play)
		{
			this.Play();
		}
		if (!this.m_play)
		{
			return;
		}
		// Unscaled time keeps the countdown running whatever time mode Play applied.
		this.m_counter += Time.unscaledDeltaTime;
		if (this.m_counter > this.m_closeDoorsAfter)
		{
			for (int i = 0; i < base.transform.childCount; i++)
			{
				base.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
		// With the defaults of 2 and 5, children appear two seconds after Play and the menu loads
		// three seconds later.
		if (this.m_counter > this.m_killAfter)
		{
			if (this.m_netPlayer)
			{
				this.m_netPlayer.DieLocal();
			}
			// The flag chosen here decides which door prefab MainMenuLockedOut spawns.
			if (this.m_doorType == LockedOutScreen.LockedDoorMode.Death)
			{
				LockedOutScreen.m_startMenuWithClosedDeathDoors = true;
			}
			else if (this.m_doorType == LockedOutScreen.LockedDoorMode.Win)
			{
				LockedOutScreen.m_startMenuWithClosedWinDoors = true;
			}
			ReloadScene.LoadMenuSceneNow();
		}
	}

	public float m_duration = 7f;

	public float m_closeDoorsAfter = 2f;

	public float m_killAfter = 5f;

	public LockedOutScreen.LockedDoorMode m_doorType;

	public TimeHandler.TimeTransition m_transition;

	private TimeHandler m_timeHandler;

	public bool m_playOnStartUp;

	private float m_counter;

	public static bool m_startMenuWithClosedDeathDoors;

	public static bool m_startMenuWithClosedWinDoors;

	private bool m_play;

	private PlayerDeath m_death;

	private NetworkPlayer m_netPlayer;
}
