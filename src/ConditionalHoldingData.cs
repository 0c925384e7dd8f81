/*
 * Swaps a HoldableObject's hold position and rotations between its own values and indexed
 * alternatives from holdingDatas, for use by events.
 */
using UnityEngine;

public class ConditionalHoldingData : MonoBehaviour
{
	private Vector3 defaultHoldingPosition;

	private Vector3 defaultHoldingRotation;

	private Vector3 defaultHoldingUpRotation;

	private HoldableObject holdable;

	public AltHoldingDataInstance[] holdingDatas;

	/// <summary>
	/// The holdable's values are cached here, so ResetData restores them only if Start has already
	/// run.
	/// </summary>
	private void Start()
	{
		this.holdable = base.GetComponent<HoldableObject>();
		this.defaultHoldingPosition = this.holdable.holdingPosition;
		this.defaultHoldingRotation = this.holdable.holdingRotation;
		this.defaultHoldingUpRotation = this.holdable.holdingUpRotation;
	}

	public void SetAltData(int id)
	{
		// An id outside holdingDatas throws. The defaults stay cached, so ResetData still undoes
		// this swap.
		this.holdable.holdingPosition = this.holdingDatas[id].holdingPosition;
		this.holdable.holdingRotation = this.holdingDatas[id].holdingRotation;
		this.holdable.holdingUpRotation = this.holdingDatas[id].holdingUpRotation;
	}

	public void ResetData()
	{
		this.holdable.holdingPosition = this.defaultHoldingPosition;
		this.holdable.holdingRotation = this.defaultHoldingRotation;
		this.holdable.holdingUpRotation = this.defaultHoldingUpRotation;
	}
}
