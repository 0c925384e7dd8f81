/*
 * Plays particle effect ID at this object's position and facing, either on Start when Auto is set
 * or whenever Play is called.
 */
using UnityEngine;

public class PlayEffect : MonoBehaviour
{
	private void Start()
	{
		if (this.Auto)
		{
			this.Play();
		}
	}

	public void Play()
	{
		ParticlePlayer.PlayEffect(this.ID, base.transform.position, base.transform.forward, null);
	}

	public int ID = -1;

	public bool Auto;
}
