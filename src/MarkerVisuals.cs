/*
 * Animates a placed marker. PlaceMarker zeroes the scale and marks it active; FixedUpdate then
 * springs the scale toward a size that grows with distance from the player's torso. LateUpdate
 * feeds lookAmount into the child position and scale shakers.
 */
using UnityEngine;

public class MarkerVisuals : MonoBehaviour
{
	private void Awake()
	{
		this.posShake = base.GetComponentInChildren<LocalPositionShake>(true);
		this.scaleShake = base.GetComponentInChildren<ScaleShake>(true);
	}

	private bool CheckPlayer()
	{
		// Uses the local player, or else the spectated one. Once found, m_Player is reused until
		// it compares equal to null.
		this.m_Player = Player.localPlayer;
		if (this.m_Player == null)
		{
			this.m_Player = Player.spectatingPlayer;
		}
		return this.m_Player != null;
	}

	private void FixedUpdate()
	{
		if (this.m_Player == null && !this.CheckPlayer())
		{
			return;
		}
		float f = 100f;
		// The size factor is 1 + (distance clamped to 25..1000 − 25) × 0.1: within 25 units the
		// target is scale 1, and at 125 units it is 11.
		f = (Mathf.Clamp(Vector3.Distance(this.m_Player.m_torso.transform.position, base.transform.position), 25f, 1000f) - 25f) * 0.1f;
		if (this.isActive)
		{
			this.scaleVelocity += Vector3.one + Vector3.one * f - base.transform.localScale;
		}
		// Damping also applies while inactive, so the scale settles instead of freezing.
		this.scaleVelocity *= 0.8f;
		base.transform.localScale += this.scaleVelocity * 0.2f;
	}

	private void LateUpdate()
	{
		this.posShake.SetTarget(new Vector3(0f, 3f * this.lookAmount, 0f));
		this.scaleShake.SetTarget(1f - this.lookAmount * 0.7f);
	}

	public void PlaceMarker()
	{
		base.transform.localScale = Vector3.zero;
		this.isActive = true;
	}

	private Vector3 scaleVelocity;

	public bool isActive;

	private Player m_Player;

	internal float lookAmount;

	private LocalPositionShake posShake;

	private ScaleShake scaleShake;
}
