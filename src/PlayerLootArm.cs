/*
 * Animates a loot arm pulling a picked-up item back to the right hand. Start subscribes to the
 * InteractionHandler pickup callbacks and finds the HandRight transform. Return is a coroutine: it
 * swaps the item for a copy without scripts and hides the original's renderers. It then drags the
 * copy with the hand target toward the right hand and destroys the copy.
 */
using System.Collections;
using UnityEngine;

public class PlayerLootArm : MonoBehaviour
{
	private InteractionHandler interaction;

	public GameObject armObject;

	public Transform handTransform;

	private Transform handRight;

	private GameObject currentDragged;

	private bool isReaching;

	private bool isDraggingHome;

	public Transform[] armParts;

	public Transform shoulder;

	private Vector3 handVel;

	private void Start()
	{
		interaction = GetComponentInParent<InteractionHandler>();
		interaction.canPickUpAction += CanPickup;
		interaction.canNotPickUpAction += CanNotPickup;
		handRight = base.transform.root.GetComponentInChildren<HandRight>().transform;
	}

	public void Pickup(Pickup objToPick)
	{
	}

	public void CanPickup(Pickup objToPick)
	{
	}

	public void CanNotPickup()
	{
	}

	public IEnumerator Return(Pickup p)
	{
		isDraggingHome = true;
		KeepRelativePos relPos = armObject.GetComponent<KeepRelativePos>();
		if ((bool)p)
		{
			currentDragged = UnityEngine.Object.Instantiate(p.gameObject, p.transform.position, p.transform.rotation);
			MonoBehaviour[] componentsInChildren = currentDragged.GetComponentsInChildren<MonoBehaviour>();
			handTransform.transform.position = currentDragged.transform.position;
			Renderer[] componentsInChildren2 = p.gameObject.GetComponentsInChildren<Renderer>();
			// Renderers come from the original and scripts from the copy, so the original vanishes
			// while the copy stays as a plain visual.
			for (int i = componentsInChildren2.Length - 1; i >= 0; i--)
			{
				UnityEngine.Object.Destroy(componentsInChildren2[i]);
			}
			for (int j = componentsInChildren.Length - 1; j >= 0; j--)
			{
				UnityEngine.Object.Destroy(componentsInChildren[j]);
			}
		}
		float counter = 0.1f;
		// The drag lasts at most 0.1 seconds. It ends early once the copy is within 0.5 units of
		// the right hand.
		while ((bool)currentDragged && Vector3.Distance(currentDragged.transform.position, handRight.transform.position) > 0.5f && counter > 0f)
		{
			counter -= Time.deltaTime;
			if ((bool)currentDragged)
			{
				currentDragged.transform.position = handTransform.position;
			}
			// Calls the arm's KeepRelativePos update directly on each drag step, after the copy
			// has moved.
			relPos.LateUpdate();
			handVel = FRILerp.Lerp(handVel, (handRight.transform.position - handTransform.position) * 20f, 20f, true);
			handTransform.position += handVel * Time.deltaTime;
			yield return null;
		}
		if ((bool)currentDragged)
		{
			UnityEngine.Object.Destroy(currentDragged);
		}
		isDraggingHome = false;
	}

	private void LateUpdate()
	{
		if (!armObject.activeSelf)
		{
		}
	}
}
