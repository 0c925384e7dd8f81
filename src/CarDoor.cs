/*
 * Opens a door by switching its ConfigurableJoint to the open settings, and closes it
 * automatically once a two-second countdown in Update runs out. Calling OpenDoor while the door is
 * open restarts the countdown.
 */
using UnityEngine;
[RequireComponent(typeof(ConfigurableJoint))]
public class CarDoor : MonoBehaviour
{
	public bool isOpen;
	private ConfigurableJoint joint;
	public JointSettings jointSettingsOpen;
	public JointSettings jointSettingsClosed;
	private float openFor;
	private void Start()
	{
		this.joint = base.GetComponent<ConfigurableJoint>();
		JointUtilities.SetJointSettings(this.jointSettingsClosed, this.joint);
	}
	private void Update()
	{
		if (this.isOpen)
		{
			this.openFor -= Time.deltaTime;
			if (this.openFor < 0f)
			{
				this.CloseDoor();
			}
		}
	}
	public void OpenDoor()
	{
		this.isOpen = true;
		JointUtilities.SetJointSettings(this.jointSettingsOpen, this.joint);
		this.openFor = 2f;
	}
	public void CloseDoor()
	{
		this.isOpen = false;
		JointUtilities.SetJointSettings(this.jointSettingsClosed, this.joint);
	}
}
