/*
 * Every frame after other updates run, sets the profile's depth-of-field focus distance to 0 while
 * the Options or Invite screen is open, and to 3.3 otherwise.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class MenuPostProcessing : MonoBehaviour
{
	public PostProcessingProfile profile;

	float defaultBlurDistance;
	private void Start()
	{
		defaultBlurDistance = 3.3f;
	}

	void LateUpdate ()
	{
		float dist = defaultBlurDistance;;

		if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Options || MenuState.CurrentMenuState == MenuState.TABGMenuState.Invite)
		{
			dist = 0;
		}
	    var settings = profile.depthOfField.settings;
		settings.focusDistance = dist;
		profile.depthOfField.settings = settings;
	}
}
