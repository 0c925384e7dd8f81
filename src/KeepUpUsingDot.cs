/*
 * Rights a vehicle by applying roll torque that grows as its up axis tilts away from world up.
 */
using UnityEngine;

public class KeepUpUsingDot : MonoBehaviour
{
	public float force;

	private Rigidbody rig;

	private Car car;

	private Wheel[] wheel;

	private void Start()
	{
		rig = base.GetComponent<Rigidbody>();
		car = base.GetComponentInParent<Car>();
		wheel = base.transform.root.GetComponentsInChildren<Wheel>();
	}

	private void FixedUpdate()
	{
		for (int i = 0; i < wheel.Length; i++)
		{
			if (!wheel[i].isActive)
			{
				continue;
			}
			// Dot minus one is 0 upright, -1 on its side and -2 upside down.
			float num = Vector3.Dot(base.transform.up, Vector3.up);
			num -= 1f;
			float num2 = 1f;
			// The torque sign flips when the z angle is above 180, so the push always rolls back
			// toward upright.
			if (base.transform.rotation.eulerAngles.z < 0f || base.transform.rotation.eulerAngles.z > 180f)
			{
				num2 *= -1f;
			}
			if (car != null)
			{
				// While a Car is present, the torque is scaled by groundMultiplier kept between
				// 0.2 and 1.
				num *= Mathf.Clamp(car.groundMultiplier, 0.2f, 1f);
			}
			// Applied once for each active wheel, so more active wheels give a stronger pull.
			rig.AddTorque(base.transform.forward * force * num * num2, ForceMode.Impulse);
		}
	}
}
