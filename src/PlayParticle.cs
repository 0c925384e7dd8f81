/*
 * Plays particle effect ID at this object's position and facing. A range of 0 means no limit.
 * Otherwise the effect is skipped when the local player's torso is farther away than range.
 */
using UnityEngine;

public class PlayParticle : MonoBehaviour
{
	public void Play()
	{
		if (this.range != 0f && Player.localPlayer && Vector3.Distance(Player.localPlayer.m_torso.transform.position, base.transform.position) > this.range)
		{
			return;
		}
		ParticlePlayer.PlayEffect(this.ID, base.transform.position, base.transform.forward, null);
	}

	public int ID;

	public float range;
}
