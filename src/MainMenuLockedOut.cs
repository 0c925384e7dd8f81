/*
 * When the menu starts with a door flag left by LockedOutScreen, this spawns the matching death or
 * win door prefab under this object. It also skips the intro camera and UI, fires the UI's
 * InputEvent and hides the menu cursor. After m_openDoorsAfterTime unscaled seconds, or at once on
 * Escape, it enables every PhysicsLerpToLocalScale beneath this object. Spawn clears the flag it
 * used, so the doors do not come back on the next menu load.
 */
using System;
using UnityEngine;

public class MainMenuLockedOut : MonoBehaviour
{
	private void Start()
	{
		this.m_ui = this.m_introEffect.GetComponentInChildren<EnableUIAfterTime>();
		this.m_inputEvent = this.m_ui.GetComponent<InputEvent>();
		// Spawn uses m_ui and m_inputEvent, so both lookups must happen before it runs.
		if (LockedOutScreen.m_startMenuWithClosedDeathDoors || LockedOutScreen.m_startMenuWithClosedWinDoors)
		{
			Singleton<CursorManager>.Instance.HideMainMenuMouseForSecounds(this.m_openDoorsAfterTime);
			this.Spawn();
		}
	}

	private void Spawn()
	{
		this.m_counter = 0f;
		// The death flag takes priority when both flags are set, and only the flag that was used
		// is cleared.
		if (LockedOutScreen.m_startMenuWithClosedDeathDoors)
		{
			this.m_ref = UnityEngine.Object.Instantiate<GameObject>(this.m_prefDeathDoors, base.transform);
			LockedOutScreen.m_startMenuWithClosedDeathDoors = false;
		}
		else if (LockedOutScreen.m_startMenuWithClosedWinDoors)
		{
			this.m_ref = UnityEngine.Object.Instantiate<GameObject>(this.m_prefWinDoors, base.transform);
			LockedOutScreen.m_startMenuWithClosedWinDoors = false;
		}
		this.m_ref.transform.localPosition = Vector3.zero;
		this.m_ref.transform.localRotation = Quaternion.identity;
		this.m_ref.transform.localScale = Vector3.one;
		// This is collected after instantiating, so the new prefab's components are included;
		// passing true also finds inactive ones.
		this.m_lerps = base.GetComponentsInChildren<PhysicsLerpToLocalScale>(true);
		this.m_introEffect.SkipIntro();
		this.m_ui.SkipUiIntro();
		this.m_inputEvent.Call();
		this.m_playing = true;
	}

	private void Toggle()
	{
		if (this.m_ref)
		{
			UnityEngine.Object.Destroy(this.m_ref);
			return;
		}
		this.Spawn();
	}

	private void Update()
	{
		// m_once makes the doors open a single time.
		if (this.m_once || !this.m_playing)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Singleton<CursorManager>.Instance.HideMainMenuMouseForSecounds(0f);
			// Pushing the counter one second past the limit makes the check below pass on this
			// same frame.
			this.m_counter = this.m_openDoorsAfterTime + 1f;
		}
		this.m_counter += Time.unscaledDeltaTime;
		if (this.m_counter > this.m_openDoorsAfterTime)
		{
			// m_once is set inside the loop, so with an empty m_lerps it stays false and this
			// check repeats every frame.
			for (int i = 0; i < this.m_lerps.Length; i++)
			{
				this.m_lerps[i].enabled = true;
				this.m_once = true;
			}
		}
	}

	public MenuCamSequence m_introEffect;

	public float m_openDoorsAfterTime = 2f;

	public GameObject m_prefDeathDoors;

	public GameObject m_prefWinDoors;

	private GameObject m_ref;

	private PhysicsLerpToLocalScale[] m_lerps;

	private InputEvent m_inputEvent;

	private EnableUIAfterTime m_ui;

	private float m_counter;

	private bool m_once;

	private bool m_playing;
}
