/*
 * Builds one number for a character by folding numberOperations, in array order, into a running
 * total that starts at zero. Each step reads a source value from the parent Player or uses a
 * constant, scales it by numberMultiplier and then applies its operation to the total. Other
 * components on the same object call GetNumber on every frame or on a timer, so the result follows
 * the character's live state.
 */
using UnityEngine;

public class CharacterNumber : MonoBehaviour
{
	public CharacterNumberInstance[] numberOperations;

	private Player player;

	private void Start()
	{
		// Player is looked up only here, so sources that read the player need Start to have run
		// before GetNumber is called.
		this.player = base.GetComponentInParent<Player>();
	}

	/// <summary>
	/// Example: the steps [Add Hp ×1, Multiply Constant 0.5] with health 60 give 0 + 60 = 60, then
	/// 60 × 0.5 = 30. Clamp, Curve and SetToIfPlayerDown ignore the source value and act on the
	/// running total.
	/// </summary>
	public float GetNumber()
	{
		float num = 0f;
		for (int i = 0; i < this.numberOperations.Length; i++)
		{
			float num2 = 0f;
			if (this.numberOperations[i].numberSource == CharacterNumberInstance.NumberSource.Constant)
			{
				num2 = this.numberOperations[i].constant;
			}
			else if (this.numberOperations[i].numberSource == CharacterNumberInstance.NumberSource.Hp)
			{
				num2 = this.player.m_playerDeath.health;
			}
			else if (this.numberOperations[i].numberSource == CharacterNumberInstance.NumberSource.MissingHp)
			{
				// Missing health is measured against 100, so health 70 gives 30.
				num2 = 100f - this.player.m_playerDeath.health;
			}
			else if (this.numberOperations[i].numberSource == CharacterNumberInstance.NumberSource.Kills)
			{
				// Kills always come from the local network player, whichever character this
				// component belongs to.
				num2 = (float)Landfall.Network.PhotonServerHandler.instance.LocalPlayer.NumberOfKills;
			}
			else if (this.numberOperations[i].numberSource == CharacterNumberInstance.NumberSource.MovemenSpeed)
			{
				num2 = this.player.m_torso.rig.velocity.magnitude;
			}
			else if (this.numberOperations[i].numberSource == CharacterNumberInstance.NumberSource.SinceGrounded)
			{
				num2 = this.player.standingData.sinceGrounded;
			}
			else if (this.numberOperations[i].numberSource == CharacterNumberInstance.NumberSource.PlayerAnimationState)
			{
				num2 = this.player.anim.animationState;
			}
			num2 *= this.numberOperations[i].numberMultiplier;
			if (this.numberOperations[i].numberOperation == CharacterNumberInstance.NumberOperation.Add)
			{
				num += num2;
			}
			if (this.numberOperations[i].numberOperation == CharacterNumberInstance.NumberOperation.Subtract)
			{
				num -= num2;
			}
			if (this.numberOperations[i].numberOperation == CharacterNumberInstance.NumberOperation.Multiply)
			{
				num *= num2;
			}
			if (this.numberOperations[i].numberOperation == CharacterNumberInstance.NumberOperation.Divide)
			{
				// Dividing by a zero source value follows float rules and yields infinity or NaN.
				num /= num2;
			}
			if (this.numberOperations[i].numberOperation == CharacterNumberInstance.NumberOperation.Clamp)
			{
				num = Mathf.Clamp(num, this.numberOperations[i].min, this.numberOperations[i].max);
			}
			if (this.numberOperations[i].numberOperation == CharacterNumberInstance.NumberOperation.Curve)
			{
				num = this.numberOperations[i].curve.Evaluate(num);
			}
			if (this.numberOperations[i].numberOperation == CharacterNumberInstance.NumberOperation.SetToIfPlayerDown && this.player && this.player.m_playerDeath && this.player.m_playerDeath.isDown)
			{
				// Here the constant field doubles as the replacement value.
				num = this.numberOperations[i].constant;
			}
		}
		return num;
	}
}
