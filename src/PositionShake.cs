using UnityEngine;

/// <summary>
/// A damped spring pulls this transform toward its parent each managed fixed step. AddShakeWorld
/// adds velocity scaled by distance to the camera and may replace friction, which eases back toward
/// 0.7.
/// </summary>
public class PositionShake : ManagedFixedUpdateObject
{
	private Camera mainCam;

	public Vector3 velocity = Vector3.zero;

	public float friction = 0.9f;

	public float spring = 10f;

	protected override void Start()
	{
		mainCam = base.transform.root.GetComponentInChildren<Camera>();
		base.Start();
	}

	public override void ManagedFixedUpdate()
	{
		Vector3 vector = base.transform.parent.position - base.transform.position;
		velocity += vector * spring;
		velocity *= friction;
		base.transform.position += velocity * 0.1f;
		friction = Mathf.Lerp(friction, 0.7f, Time.fixedDeltaTime * 1f);
	}

	public void AddShakeWorld(Vector3 shake, float newFriction, Vector3 position)
	{
		if (!mainCam)
		{
			return;
		}
		// A new friction replaces the current one only if it is farther from 0.7.
		if (Mathf.Abs(newFriction - 0.7f) > Mathf.Abs(friction - 0.7f))
		{
			friction = newFriction;
		}
		float num = 1f;
		if (position != Vector3.zero)
		{
			num = GetMultiplier(position, 15f);
		}
		velocity += shake * num;
	}

	private float GetMultiplier(Vector3 pos, float max)
	{
		// Example: 6 units from the camera gives (15 − 6) / 15 = 0.6; beyond 13.5 units it floors
		// at 0.1.
		return Mathf.Clamp((max - Vector3.Distance(pos, mainCam.transform.position)) / max, 0.1f, 1f);
	}
}
