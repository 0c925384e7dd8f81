/*
 * Shoves another player horizontally away from this object when it hits them, at most once per
 * half second.
 */
using UnityEngine;

public class CollisionAddForce : MonoBehaviour
{
	public float forceAmount = 25f;

	private float counter;

	private void Update()
	{
		this.counter += Time.deltaTime;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.root == base.transform.root)
		{
			return;
		}
		Player componentInParent = collision.gameObject.GetComponentInParent<Player>();
		if (!componentInParent)
		{
			return;
		}
		if (this.counter < 0.5f)
		{
			return;
		}
		this.counter = 0f;
		// The vertical part is removed so the push stays horizontal. VelocityChange gives every
		// body the same change in speed regardless of its mass.
		Vector3 vector = componentInParent.m_torso.transform.position - base.transform.position;
		vector.y = 0f;
		vector = vector.normalized;
		Rigidbody[] array = componentInParent.rigHolder.AllRigs.ToArray();
		for (int i = 0; i < array.Length; i++)
		{
			array[i].AddForce(vector * this.forceAmount, ForceMode.VelocityChange);
		}
	}
}
