/*
 * Damages a Damagable struck by this object, at most once per 0.5 s, and only when the collision's
 * impactForceSum reaches the threshold. The damage vector points opposite the relative velocity,
 * scaled by damage, at the first contact point.
 */
using UnityEngine;
public class CollisionDamage : MonoBehaviour
{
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
		Damagable component = collision.gameObject.GetComponent<Damagable>();
		if (!component)
		{
			return;
		}
		if (collision.impactForceSum.magnitude < this.threshold)
		{
			return;
		}
		if (this.counter < 0.5f)
		{
			return;
		}
		// The counter resets only when damage is applied, so a second hit 0.3 s later is ignored.
		this.counter = 0f;
		component.TakeDamage(-collision.relativeVelocity.normalized * this.damage, collision.contacts[0].point, true, null, null, false);
	}
	public float damage = 25f;
	public float threshold = 5f;
	private float counter;
}
