/*
 * Starts an FMOD snapshot event when the object wakes, if playOnAwake is set, and stops it with a
 * fade-out and releases it when the object is destroyed.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class SelectSnapShot : MonoBehaviour
{

	[EventRef]
	public string mainMenuSnapshotEvent;
	public bool playOnAwake = false;
	private EventInstance mainInstance;
	void Awake()
	{

		if (playOnAwake)
		{
			mainInstance = RuntimeManager.CreateInstance(mainMenuSnapshotEvent);
			mainInstance.start();
		}
		
	}
	public void OnDestroy() {

		mainInstance.stop(STOP_MODE.ALLOWFADEOUT);
		mainInstance.release();
	}

}
