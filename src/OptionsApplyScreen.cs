/*
 * Applies the choices held by the resolution, fullscreen and display option components: first the
 * fullscreen mode, then the chosen monitor index saved to PlayerPrefs, then the resolution with
 * its refresh rate.
 */
using UnityEngine;

public class OptionsApplyScreen : MonoBehaviour
{
	[SerializeField]
	private OptionsResolution m_resolution;
	[SerializeField]
	private OptionsScreen m_screen;
	[SerializeField]
	private OptionsDisplay m_display;

	public void ApplySettings()
	{
		if(Screen.fullScreen != m_screen.CurrentFullscreen)
		{
			Screen.fullScreen = m_screen.CurrentFullscreen;
		}

		// Set monitor
		PlayerPrefs.SetInt("UnitySelectMonitor", m_display.CurrentDisplayIndex);

		// Set screen resolution
		var resolution = m_resolution.CurrentResolution;
		Screen.SetResolution(resolution.width, resolution.height, m_screen.CurrentFullscreen, resolution.refreshRate);	
	}
}
