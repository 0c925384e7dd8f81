/*
 * Launches players who collide with it upward, once per 0.3 s.
 */
using UnityEngine;

public class JumpPlatform : MonoBehaviour
{
	public float force;

	public float forceOverTime;

	private float lastTime;

	private AddScreenShake sc;

	private void Start()
	{
		sc=GetComponent<AddScreenShake>();
	}

	private void OnCollisionEnter(Collision c)
	{
		Player player = c.transform.root.GetComponent<Player>();
		if (!player)
		{
			return;
		}
		// lastTime is shared by every player, so one bounce blocks all players on this platform
		// for 0.3 s.
		if (!(Time.time < lastTime + 0.3f))
		{
			lastTime = Time.time;
			// Resets grounding before Jump(true), then adds an instant and a gradual upward force.
			player.standingData.sinceGrounded = 0f;
			player.GetComponent<MovementHandler>().Jump(true);
			player.GetComponent<PlayerKnockback>().AddForce(Vector3.up * force);
			player.GetComponent<PlayerKnockback>().AddForceOverTime(Vector3.up * forceOverTime);
			sc?.DoShake();
		}
	}
}
