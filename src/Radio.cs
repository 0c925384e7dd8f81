using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class Radio : MonoBehaviour {

	[EventRefAttribute]
	public string radioEvent;
	[EventRefAttribute]
	public string switchChannelSound;
	[EventRefAttribute]
	public string onOffSwitchSound;

	public float radioTypeValue; //set if the radio is influenced by detuning from distance, etc. 


	static int NUM_CHANNELS = 2;
	private FMOD.Studio.EventInstance radioPlayer;
	private float channelNum = 0;
	private float powerState = 0;

	private bool m_isInitialized = false;


	// Use this for initialization
	void Start () {
		if(!m_isInitialized)
        {
			Initialize();
		}
	}
	private void Initialize()
	{
		channelNum = 0;

		radioPlayer = RuntimeManager.CreateInstance(radioEvent); //create the event
		radioPlayer.setParameterValue("RadioChannel", channelNum);	
		radioPlayer.setParameterValue("RadioType", radioTypeValue);	
		RuntimeManager.AttachInstanceToGameObject(radioPlayer, GetComponent<Transform>(), GetComponent<Rigidbody>()); //attach it to the radio and start it
		radioPlayer.start();
		m_isInitialized = true;
	}

	void OnDestroy()
	{
		if (m_isInitialized)
		{
			radioPlayer.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
			radioPlayer.release();
			m_isInitialized = false;
		}
	}

	[ContextMenu("ChangeRadioChannel")]
	public void ChangeRadioChannel() //updates the radio channel and plays a sound when the channel changes 
	{
		//adds 1.01 because floats are weird 
		if (!m_isInitialized)
		{
			Initialize();
		}
		channelNum += 1.01f;
		if (channelNum >= NUM_CHANNELS) //loops back to 0 if past the # of channels
			channelNum -= NUM_CHANNELS;

		RuntimeManager.PlayOneShot(switchChannelSound, this.transform.position);//play sound
		radioPlayer.setParameterValue("RadioChannel", channelNum);
	}

    [ContextMenu("PowerOn")]
	public void PowerOn() //toggles the radio on if it's off
	{
		if(!m_isInitialized)
        {
			Initialize();
		}
		RuntimeManager.PlayOneShot(onOffSwitchSound, this.transform.position);//play sound
		radioPlayer.setParameterValue("PowerParam", 1);
	}

    [ContextMenu("PowerOff")]
    public void PowerOff() //toggles the radio off if it's on
	{
		RuntimeManager.PlayOneShot(onOffSwitchSound, this.transform.position);//play sound
		radioPlayer.setParameterValue("PowerParam", 0);
	}
}
