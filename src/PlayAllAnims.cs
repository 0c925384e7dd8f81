/*
 * Go plays the in-animation on every CurveAnimation on this object and its active children.
 */
using UnityEngine;

public class PlayAllAnims : MonoBehaviour
{
	public void Go()
	{
		foreach (CurveAnimation curveAnimation in base.transform.GetComponentsInChildren<CurveAnimation>())
		{
			curveAnimation.PlayIn();
		}
	}
}
