/*
 * Collects vehicle input into public fields that other components poll: a summed direction plus
 * jump, honk and shift flags. With control, the fields are cleared and rebuilt every Update.
 * Without control, they are cleared only while chat is open or while the car's driver seat is
 * empty.
 */
using UnityEngine;

public class GenericInputHandler : MonoBehaviour
{
	public Vector3 inputDirection;
	public bool normalized;
	public bool shift;
	public bool space;
	public bool pressedH;
	public bool hasControl;
	public bool allowUpAndDown;
	private Car car;
	private TABGInput.PlayerActionsVehicle m_playerActions;
	public bool noJump;

	void Start()
	{
		car = GetComponent<Car> ();
		m_playerActions = TABGInput.PlayerActionsVehicle.Instance;
	}

	void Update()
	{
		if (hasControl)
		{
			// Clearing first lets opposite keys cancel out. Accelerate plus brake gives zero z.
			// Without it, the direction would grow across frames.
			ResetInput();
			if (m_playerActions.Accelerate.IsPressed)
			{
				inputDirection += Vector3.forward;
			}
			if (m_playerActions.Brake.IsPressed)
			{
				inputDirection += Vector3.back;
			}
			if (m_playerActions.TurnRight.IsPressed)
			{
				inputDirection += Vector3.right;
			}
			if (m_playerActions.TurnLeft.IsPressed)
			{
				inputDirection += Vector3.left;
			}

			if (allowUpAndDown) {
				if (Input.GetKey (KeyCode.E)) {
					inputDirection += Vector3.up;
				}
				if (Input.GetKey (KeyCode.Q)) {
					inputDirection += Vector3.down;
				}
			}
			if (m_playerActions.HandBrake.IsPressed && !noJump)
			{
				space = true;
			}
			// WasPressed makes pressedH true only on the frame of the press; the next reset clears
			// it.
			if (m_playerActions.Honk.WasPressed) {
				pressedH = true;
			}
			// Forward plus right, (1,0,1), becomes unit length, about 0.707 on each axis. A zero
			// vector stays zero.
			if (normalized)
			{
				inputDirection = inputDirection.normalized;
			}
			if (Input.GetKey (KeyCode.LeftShift)) {
				shift = true;
			}
		}
		else
		{
			if (TABGChat.inChat)
			{
				ResetInput();
			}
			if (car && car.driverSeat && !car.driverSeat.occupant)
				ResetInput();
		}
	}

	public void ResetInput()
	{
		pressedH = false;
		inputDirection = Vector3.zero;
		space = false;
		shift = false;
	}
}
