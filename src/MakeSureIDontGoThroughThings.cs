/*
 * Stops a rigidbody from passing through geometry. Each LateUpdate it raycasts against mask from
 * the previous position to the current one. On a hit, it puts the body just off the surface and
 * reflects its velocity at 30% strength. Sixteen corrections in a row kill the player once. It
 * disables itself on hierarchies that do not belong to the local player.
 */
using Landfall.Network;
using UnityEngine;

public class MakeSureIDontGoThroughThings : MonoBehaviour
{
	private void OnEnable()
	{
		this.lastPosition = base.transform.position;
	}

	private void Start()
	{
		this.lastPosition = base.transform.position;
		this.rig = base.GetComponent<Rigidbody>();
		if (Player.localPlayer)
		{
			// On other players' bodies this component turns itself off; when there is no local
			// player it stays enabled.
			if (Player.localPlayer.transform.root != base.transform.root)
			{
				base.enabled = false;
				return;
			}
			this.m_netPlayer = base.transform.root.GetComponent<NetworkPlayer>();
		}
	}

	private void LateUpdate()
	{
		Vector3 a = base.transform.position - this.lastPosition;
		Ray ray = new Ray(this.lastPosition, a);
		// Moves of 5 units or more are never corrected and also reset the streak.
		float num = Vector3.Distance(this.lastPosition, base.transform.position);
		RaycastHit raycastHit;
		// When nothing is hit, the default RaycastHit has no collider, so the check below fails.
		Physics.Raycast(ray, out raycastHit, Vector3.Distance(base.transform.position, this.lastPosition), this.mask);
		if (raycastHit.collider && num < 5f)
		{
			this.rig.velocity = Vector3.Reflect(this.rig.velocity, raycastHit.normal) * 0.3f;
			// The 0.1-unit offset along the normal leaves the body outside the surface it hit.
			base.transform.position = raycastHit.point + raycastHit.normal * 0.1f;
			this.timesInARow++;
			// Any frame without a correction resets the count, so only sixteen consecutive
			// corrected frames trigger death. hasDied stops the death from repeating.
			if (this.timesInARow > 15 && !this.hasDied)
			{
				this.hasDied = true;
				if (PhotonServerConnector.IsNetworkMatch && this.m_netPlayer != null)
				{
					this.m_netPlayer.DieLocal();
				}
				else
				{
					// Outside network matches, or when no NetworkPlayer was found, death goes
					// through PlayerDeath and the BlackScreen effect instead.
					base.transform.root.GetComponent<PlayerDeath>().Kill(false);
					base.transform.root.GetComponentInChildren<BlackScreen>().Go();
				}
			}
		}
		else
		{
			this.timesInARow = 0;
		}
		this.lastPosition = base.transform.position;
	}

	/// <summary>
	/// Call this after moving the object on purpose, so the next sweep starts from the new spot
	/// instead of pulling the object back.
	/// </summary>
	public void ResetMe()
	{
		this.lastPosition = base.transform.position;
	}

	private Vector3 lastPosition;

	public LayerMask mask;

	private Rigidbody rig;

	private int timesInARow;

	private PlayerDeath death;

	private NetworkPlayer m_netPlayer;

	private bool hasDied;
}
