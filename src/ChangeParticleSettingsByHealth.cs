/*
 * Scales a particle system's emission by how damaged the parent Damagable is. Start keeps the
 * authored constant rate (truncated to an int) and sets emission to zero.
 */
using UnityEngine;
public class ChangeParticleSettingsByHealth : MonoBehaviour
{
	private void Start()
	{
		this.damagable = base.GetComponentInParent<Damagable>();
		this.emission = base.GetComponent<ParticleSystem>().emission;
		this.defaultEmission = (int)this.emission.rateOverTime.constant;
		this.emission.rateOverTime = 0f;
		this.lastHealValue = 1f - this.damagable.CurrentHealth / this.damagable.health;
	}
	private void Update()
	{
		// The damage fraction is 1 - current/max. For example, at half health with a curve value
		// of 1 at 0.5 and a default of 20, the rate becomes 20 per second. The rate changes only
		// when the fraction does, so an undamaged part keeps zero emission.
		float num = 1f - this.damagable.CurrentHealth / this.damagable.health;
		if (num != this.lastHealValue)
		{
			this.emission.rateOverTime = this.emissionRate.Evaluate(num) * (float)this.defaultEmission;
		}
		this.lastHealValue = num;
	}
	public AnimationCurve emissionRate;
	private ParticleSystem.EmissionModule emission;
	private Damagable damagable;
	private int defaultEmission;
	private float lastHealValue;
}
