/*
 * Blinds the local player by the light's position and facing. Three curves map the angle from this
 * object's forward to the camera, the angle between the camera's forward and this object, and the
 * distance. Their product, scaled by amount, sets the effect strength.
 */
using UnityEngine;

public class BlindingLightEffect : MonoBehaviour
{
	public float amount;
	public AnimationCurve aoeCurve;
	public AnimationCurve lookAtCurve;
	public AnimationCurve rangeCurve;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Blind()
    {
		if(Player.localPlayer)
		{
			PlayerCamera playerCamera = Player.localPlayer.m_playerCamera;

			if( !playerCamera )
			{
				return;
			}

			float aoeAngle = Vector3.Angle(transform.forward, playerCamera.transform.position - transform.position);
			float lookAtAngle = Vector3.Angle(transform.position - playerCamera.transform.position, playerCamera.transform.forward);
			float distance = Vector3.Distance(playerCamera.transform.position, transform.position);

			float amt = aoeCurve.Evaluate(aoeAngle) * lookAtCurve.Evaluate(lookAtAngle) * rangeCurve.Evaluate(distance);

			// A blocked line of sight zeroes the strength, yet the effect is still added with
			// zero.
			if( amt > 0 && !PhysicsFunctions.CanSee(transform.position, playerCamera.transform.position))
			{
				amt = 0;
			}

			Player.localPlayer.GetComponentInChildren<VisualEffects>().AddVisualEffect(VisualEffects.visualEffectType.BLIND, amt*this.amount, 3.5f);
		}
	}
}
