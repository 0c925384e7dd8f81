/*
 * Tracks the fullscreen choice from an options button: index 0 means fullscreen, any other index
 * means windowed, and it starts as fullscreen.
 */
using UnityEngine;

public class OptionsScreen : MonoBehaviour
{
	private bool m_currentFullscreen = true;
	public bool CurrentFullscreen
	{
		get
		{ 
			return m_currentFullscreen;
		}
	}

    void Start()
    {
		var button = GetComponent<OptionsButton>();
		button.OnValueChangedE += (int resIndex) =>
		{
			m_currentFullscreen = resIndex == 0 ? true : false;
		};
    }
}
