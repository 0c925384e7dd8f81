/*
 * When pressed, opens the colour menu for this button's gear type. The menu is anchored at the
 * alternate target if the parent FloatyButton reports that it sits too high.
 */
using UnityEngine;

public class ClothButton : MonoBehaviour
{
	public Transform targetToSend;

	public Transform otherTargetToSend;

	public Gear.GearType m_gearType;

	private ColorMenu colorMenu;

	private FloatyButton floaty;

	private void Start()
	{
		this.floaty = base.GetComponentInParent<FloatyButton>();
		this.colorMenu = base.transform.root.GetComponentInChildren<ColorMenu>();
	}

	public void Go()
	{
		Transform target = this.targetToSend;
		if (this.floaty.isTooHighUp)
		{
			target = this.otherTargetToSend;
		}
		this.colorMenu.AttachMenu(target, this.m_gearType);
	}
}
