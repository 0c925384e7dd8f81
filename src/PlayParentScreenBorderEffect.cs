/*
 * AAA_Go plays effectID for duration seconds on the first ScreenBorderEffect under this object's
 * root, which is found in Start.
 */
using UnityEngine;

public class PlayParentScreenBorderEffect : MonoBehaviour
{
	private void Start()
	{
		this.scb = base.transform.root.GetComponentInChildren<ScreenBorderEffect>();
	}

	public void AAA_Go()
	{
		this.scb.PlayEffect(this.effectID, this.duration);
	}

	private ScreenBorderEffect scb;

	public int effectID;

	public float duration = 5f;
}
