/*
 * Multiplies the Animator's speed by speed, at Start or on Go; repeated calls compound, so two
 * calls with 2 give 4x.
 */
using UnityEngine;

public class SetAnimatorSpeed : MonoBehaviour
{
	public float speed;
	public bool playOnStart = true;

	private void Start()
	{
		if (this.playOnStart)
		{
			this.Go();
		}
	}

	public void Go()
	{
		base.GetComponent<Animator>().speed *= this.speed;
	}
}
