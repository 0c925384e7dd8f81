/*
 * Plays an FMOD one-shot at the first contact point when this object hits something without a
 * Rigidbody hard enough. Hits on its own hierarchy are ignored. The impulse is scaled by 0.01
 * before the comparison, so the default threshold of 1 needs an impulse of 100.
 */
using FMODUnity;
using UnityEngine;

public class PlaySoundOnCollision : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.root == base.transform.root)
		{
			return;
		}
		if (collision.rigidbody)
		{
			return;
		}
		if (collision.impulse.magnitude * 0.01f < this.threshold)
		{
			return;
		}
		RuntimeManager.PlayOneShot(this.collisionSound, collision.contacts[0].point, 1f, 1f);
	}

	[EventRef]
	public string collisionSound;

	public float threshold = 1f;
}
