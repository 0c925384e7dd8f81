/*
 * When the place-marker action is pressed outside interfaces and chat, and while the local player
 * has control, this aims along MarkerHandler's usedTransform. A ray hit within 2 units places the
 * marker 0.3 units out along the surface normal. Otherwise, a 0.5-radius sphere cast starting 2.5
 * units ahead places it along the aim line. If both miss, the current marker is removed.
 */
using Landfall.Network;
using TABGInput;
using UnityEngine;

public class MarkerRaycaster : MonoBehaviour
{
	private void Start()
	{
		this.markerHandler = base.GetComponent<MarkerHandler>();
		this.m_playerActions = PlayerActions.Instance;
	}

	private void Update()
	{
		if (this.m_playerActions.PlaceMarker.WasPressed && !Player.IsInterface() && !TABGChat.inChat)
		{
			Transform usedTransform = this.markerHandler.usedTransform;
			// With no local player, the control check is skipped.
			if (Player.localPlayer && !Player.localPlayer.GetComponent<HasControl>().hasControl)
			{
				return;
			}
			RaycastHit raycastHit;
			Physics.Raycast(new Ray(usedTransform.position, usedTransform.forward), out raycastHit, 2f, this.mask);
			if (raycastHit.transform)
			{
				this.markerHandler.AddMarker(raycastHit.point + raycastHit.normal * 0.3f, Vector3.up);
				return;
			}
			Physics.SphereCast(new Ray(usedTransform.position + usedTransform.forward * 2.5f, usedTransform.forward), 0.5f, out raycastHit, 5000f, this.mask);
			if (raycastHit.transform)
			{
				// The hit's distance is laid along the aim ray, so the marker sits on the line of
				// sight rather than where the sphere touched; it is then lifted one unit along the
				// normal.
				Vector3 worldPosition = usedTransform.position + usedTransform.forward * Vector3.Distance(usedTransform.position, raycastHit.point);
				this.markerHandler.AddMarker(worldPosition + raycastHit.normal, Vector3.up);
				return;
			}
			this.markerHandler.RemoveMarker();
		}
	}

	private MarkerHandler markerHandler;

	public LayerMask mask;

	private PlayerActions m_playerActions;
}
