/*
 * Plays the in or out animation on every CurveAnimation on this object and its children.
 * GetComponentsInChildren skips inactive objects by default.
 */
using UnityEngine;

public class PlayAllCurveAnims : MonoBehaviour
{
	public void PlayIn()
	{
		foreach (CurveAnimation curveAnimation in base.transform.GetComponentsInChildren<CurveAnimation>())
		{
			curveAnimation.PlayIn();
		}
	}

	public void PlayOut()
	{
		foreach (CurveAnimation curveAnimation in base.transform.GetComponentsInChildren<CurveAnimation>())
		{
			curveAnimation.PlayOut();
		}
	}
}
