/*
 * Makes a projectile embed in what it hits and ride along with it. Start turns off ProjectileHit's
 * destroy-on-hit and registers itself, so Hit routes into Stick. A projectile owned by another
 * client with a sync watcher instead listens for the owner's networked stick. Both paths store
 * position and facing in the target's local space, and LateUpdate rebuilds the world pose from
 * them every frame. Each path also disables movement and raises stickEvent.
 */
using System;
using Landfall.Network;
using UnityEngine;
using UnityEngine.Events;

public class ProjectileHitSticky : MonoBehaviour
{
	private void Start()
	{
		this.move = base.GetComponent<MoveTransform>();
		this.hit = base.GetComponent<ProjectileHit>();
		this.hit.destroyOnHit = false;
		this.hit.PHSticky = this;
		this.syncWatcher = base.GetComponent<ProjectileSyncWatcher>();
		NetworkOwner component = base.GetComponent<NetworkOwner>();
		// Only a non-owned projectile that also has a sync watcher is treated as remote.
		if (component && !component.IsMine() && this.syncWatcher)
		{
			this.controlledElsewhere = true;
		}
		if (this.controlledElsewhere)
		{
			this.syncWatcher.DoStuffWithRigAndVector3Action += this.NetworkStick;
		}
	}

	private void LateUpdate()
	{
		if (this.stuckTransform)
		{
			base.transform.position = this.stuckTransform.TransformPoint(this.stuckPos);
			base.transform.rotation = Quaternion.LookRotation(this.stuckTransform.TransformDirection(this.stuckRot));
		}
	}

	public void Stick(RaycastHit rayCastHit)
	{
		// Sticking into a player in a network match is broadcast by the owner as a point local to
		// the hit rigidbody. Remote copies return here and wait for NetworkStick.
		if (this.syncWatcher && PhotonServerConnector.IsNetworkMatch && rayCastHit.transform.root.GetComponent<Player>() != null)
		{
			if (this.controlledElsewhere)
			{
				return;
			}
			this.syncWatcher.CallDoStuffWithRigAndVector3(rayCastHit.rigidbody, rayCastHit.rigidbody.transform.InverseTransformPoint(rayCastHit.point), false, true, false);
		}
		base.transform.position = rayCastHit.point;
		this.stuckTransform = rayCastHit.transform;
		this.stuckPos = this.stuckTransform.InverseTransformPoint(base.transform.position);
		this.stuckRot = this.stuckTransform.InverseTransformDirection(base.transform.forward);
		Action<RaycastHit> action = this.stickAction;
		if (action != null)
		{
			action(rayCastHit);
		}
		Action<Rigidbody> action2 = this.stickRigAction;
		if (action2 != null)
		{
			action2(rayCastHit.rigidbody);
		}
		this.UniversalHitStuff();
	}

	public void NetworkStick(Rigidbody targetRig, Vector3 localStickPos)
	{
		this.stuckTransform = targetRig.transform;
		base.transform.position = this.stuckTransform.TransformPoint(localStickPos);
		// The networked point is already local, so it is stored unchanged; only the facing is
		// converted.
		this.stuckPos = localStickPos;
		this.stuckRot = this.stuckTransform.InverseTransformDirection(base.transform.forward);
		Action<Rigidbody> action = this.stickRigAction;
		if (action != null)
		{
			action(targetRig);
		}
		this.UniversalHitStuff();
	}

	private void UniversalHitStuff()
	{
		this.move.enabled = false;
		this.stickEvent.Invoke();
	}

	private ProjectileHit hit;

	public Transform stuckTransform;

	private Vector3 stuckPos;

	private Vector3 stuckRot;

	private MoveTransform move;

	public Action<RaycastHit> stickAction;

	public Action<Rigidbody> stickRigAction;

	public UnityEvent stickEvent;

	private ProjectileSyncWatcher syncWatcher;

	private bool controlledElsewhere;
}
