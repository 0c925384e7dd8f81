/*
 * Moves this transform's local position toward a target using a damped spring that is stepped
 * every frame. The rest point starts at the local position captured in Awake and can be moved with
 * SetTarget, while AddForce kicks the velocity directly.
 */
using UnityEngine;

public class LocalPositionShake : MonoBehaviour
{
	private void Awake()
	{
		this.startLocal = base.transform.localPosition;
		this.target = this.startLocal;
		this.currentScale = this.startLocal;
	}

	private void Update()
	{
		// Capping the step at 0.02 s keeps the spring stable after long frames. With useTimeScale
		// off, the spring still runs when the time scale is zero.
		float deltaTime = Mathf.Clamp((!this.useTimeScale) ? Time.unscaledDeltaTime : Time.deltaTime, 0f, 0.02f);
		this.velocity += (this.target - this.currentScale) * deltaTime * 50f * this.spring;
		this.velocity -= this.drag * this.velocity * 20f * deltaTime;
		this.currentScale += this.velocity * 10f * deltaTime;
		base.transform.localPosition = this.currentScale;
	}

	public void AddForce(Vector3 force)
	{
		this.velocity += force * this.multiplier * 5f;
	}

	public void SetTarget(Vector3 newTarget)
	{
		this.target = newTarget;
	}

	private Vector3 velocity;

	private Vector3 startLocal;

	public Vector3 target;

	/// <summary>
	/// Holds the simulated local position that is written to the transform each frame.
	/// </summary>
	private Vector3 currentScale;

	public float multiplier = 1f;

	public float drag = 1f;

	public float spring = 1f;

	public bool useTimeScale = true;
}
