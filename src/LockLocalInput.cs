/*
 * Switches the input handler and both mouse-look components on or off together, clearing the input
 * handler first on every call.
 */
using TABG;
using UnityEngine;

public class LockLocalInput : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetInputActive(bool shouldBeActive)
	{
		this.input.Clear();
		this.input.enabled = shouldBeActive;
		this.rotateX.enabled = shouldBeActive;
		this.rotateY.enabled = shouldBeActive;
	}

	public InputHandler input;

	public RotateByMouseInput rotateX;

	public MouseYLook rotateY;
}
