/*
 * Swaps a ConfigurableJoint's angular limits to match the root AnimationHandler's state. Start
 * records the joint's current limits as defaults, and Update applies the jointSettings entry for a
 * state only when the state changes, ignoring states outside the array.
 */
using UnityEngine;
public class ChangeJointSettingsByAnimation : MonoBehaviour
{
	private void Start()
	{
		this.joint = base.GetComponent<ConfigurableJoint>();
		this.anim = base.transform.root.GetComponent<AnimationHandler>();
		this.defaultSettings.minX = this.joint.lowAngularXLimit.limit;
		this.defaultSettings.maxX = this.joint.highAngularXLimit.limit;
		this.defaultSettings.limitY = this.joint.angularYLimit.limit;
		this.defaultSettings.limitZ = this.joint.angularZLimit.limit;
	}
	private void Update()
	{
		if (this.anim.animationState >= this.jointSettings.Length || this.anim.animationState < 0)
		{
			return;
		}
		if (this.currentState != this.anim.animationState)
		{
			this.currentState = this.anim.animationState;
			// An entry with all four limits at zero means "use the defaults"; for example,
			// entering state 2 with an all-zero entry restores the startup limits.
			if (this.jointSettings[this.currentState].minX == 0f && this.jointSettings[this.currentState].maxX == 0f && this.jointSettings[this.currentState].limitY == 0f && this.jointSettings[this.currentState].limitZ == 0f)
			{
				JointUtilities.SetJointSettings(this.defaultSettings, this.joint);
				return;
			}
			JointUtilities.SetJointSettings(this.jointSettings[this.currentState], this.joint);
		}
	}
	public JointSettings defaultSettings;
	public JointSettings[] jointSettings;
	public ConfigurableJoint joint;
	private AnimationHandler anim;
	/// <summary>
	/// Starts at -1 so the first valid state always applies its settings.
	/// </summary>
	private int currentState = -1;
}
