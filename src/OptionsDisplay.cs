/*
 * Turns the options button into a monitor picker with one entry per connected display, and records
 * the picked index for the apply screen to read.
 */
using UnityEngine;

public class OptionsDisplay : MonoBehaviour
{
	private int m_currentDisplayIndex;
	public int CurrentDisplayIndex
	{
		get
		{
			return m_currentDisplayIndex;
		}
	}

	private void Awake()
	{
		var displays = Display.displays;
		if(displays.Length < 2)
		{
			// Disable display option since there is only one monitor to set
			gameObject.SetActive(false);
			return;
		}

		var button = GetComponent<OptionsButton>();
		string[] names = new string[displays.Length];
		for(int i = 0; i < names.Length; ++i)
		{
			// Names are 1-based, so index 0 shows as Display 1.
			names[i] = "Display " + (i+1);
		}

		button.valueNames = names;
		button.OnValueChangedE += (int index) =>
		{
			m_currentDisplayIndex = index;
		};
	}
}
