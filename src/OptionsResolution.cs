/*
 * Fills an options button with the distinct screen sizes the display supports, named like
 * 1920x1080, and keeps the Resolution picked by the button's index for the apply screen to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsResolution : MonoBehaviour
{
	private Resolution[] m_resolutions;
	private Resolution m_currentResolution;
	public Resolution CurrentResolution
	{
		get
		{ 
			return m_currentResolution;
		}
	}


	private void Awake()
	{
		// Get all resolutions
		m_resolutions = GetResolutionsWithHighestRefreshRate();

		// Convert resolutions to a actual names
		string[] resolutionNames = new string[m_resolutions.Length];
		for(int i = 0; i < m_resolutions.Length; ++i)
		{
			var it = m_resolutions[i];
			resolutionNames[i] = $"{it.width}x{it.height}";
		}

		// Setup button
		var button = GetComponent<OptionsButton>();
		button.valueNames = resolutionNames;	
		// The last filtered entry is the default; entries keep the order in which
		// Screen.resolutions first listed each size.
		button.specificDefault = resolutionNames.Length - 1;

		// Listen for change
		button.OnValueChangedE += (int resIndex) =>
		{
			m_currentResolution = m_resolutions[resIndex];
		};
	}

	/// <summary>
	/// Collapses modes of equal width and height into one and keeps the highest refresh rate: modes
	/// 1920x1080@60 then 1920x1080@144 leave one entry at 144, in the position where the 60 mode
	/// was first seen.
	/// </summary>
	private Resolution[] GetResolutionsWithHighestRefreshRate()
	{
		var resolutions = Screen.resolutions;

		// Filter resolution list
		List<Resolution> filteredResolutions = new List<Resolution>();
		for(int i = 0; i < resolutions.Length; ++i)
		{
			// Chek if a resolution already exists
			bool resolutionAlreadyExists = false;
			for(int j = 0; j < filteredResolutions.Count; ++j)
			{
				if(resolutions[i].width == filteredResolutions[j].width && resolutions[i].height == filteredResolutions[j].height)
				{
					if(resolutions[i].refreshRate > filteredResolutions[j].refreshRate)
					{
						filteredResolutions[j] = resolutions[i];
					}
					resolutionAlreadyExists = true;
					break;
				}
			}

			if(!resolutionAlreadyExists)
			{
				filteredResolutions.Add(resolutions[i]);	
			}
		}

		return filteredResolutions.ToArray();
	}
}
