/*
 * Decides cursor visibility every frame and applies it. In scene 0 the cursor shows unless a timed
 * hide is active, which ignoreScene0 bypasses. Elsewhere it shows only over an interface or the
 * minimap, and otherwise it is hidden and locked.
 */
using UnityEngine;

public class CursorManager : Singleton<CursorManager>
{
	private float m_counter;

	private float m_hideForSec;

	private bool m_forceHideInMenu;

	public bool ignoreScene0;

	private void Start()
	{
	}

	/// <summary>
	/// Passing 2 hides the menu cursor for two real seconds; unscaled time keeps counting while
	/// timeScale is 0.
	/// </summary>
	public void HideMainMenuMouseForSecounds(float sec)
	{
		m_hideForSec = sec;
		m_counter = 0f;
		m_forceHideInMenu = true;
	}

	private void UpdateCounter()
	{
		if (m_forceHideInMenu)
		{
			m_counter += Time.unscaledDeltaTime;
			if (m_counter > m_hideForSec)
			{
				m_forceHideInMenu = false;
			}
		}
	}

	private void Update()
	{
		bool on = false;
		UpdateCounter();
		if (Application.loadedLevel == 0 && !ignoreScene0)
		{
			on = !m_forceHideInMenu;
		}
		else if (Player.IsInterface())
		{
			on = true;
		}
		else if (Landfall.Network.MapHandler.isMiniMap)
		{
			on = true;
		}
		SetMouse(on);
	}

	/// <summary>
	/// Writes Cursor state only when it differs from the wanted one.
	/// </summary>
	private void SetMouse(bool on)
	{
		if (on)
		{
			if (!Cursor.visible || Cursor.lockState == CursorLockMode.Locked)
			{
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
			}
		}
		else if (Cursor.visible || Cursor.lockState == CursorLockMode.None)
		{
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}
	}
}
