/*
 * Plays one-shot FMOD events for jumps, landings and footsteps. Jumps and landings play at the
 * child PlayerCamera's position, and footsteps at the given position. Footstep chooses the event
 * by surface ID 0 to 6; any other ID plays nothing.
 */
using FMODUnity;
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
	private PlayerCamera soundPos;

	[EventRef]
	public string jumpSound;

	[EventRef]
	public string landSound;

	[EventRef]
	public string stepGround;

	[EventRef]
	public string stepStone;

	[EventRef]
	public string stepWood;

	[EventRef]
	public string stepMetal;

	[EventRef]
	public string stepMeat;

	[EventRef]
	public string stepWater;

	[EventRef]
	public string stepAsphalt;

	private InputHandler input;

	private void Start()
	{
		// Inactive children are searched too, because this camera supplies the jump and land
		// position.
		soundPos = GetComponentInChildren<PlayerCamera>(includeInactive: true);
		input = GetComponent<InputHandler>();
	}

	public void Jump()
	{
		RuntimeManager.PlayOneShot(jumpSound, soundPos.transform.position);
	}

	public void Land()
	{
		RuntimeManager.PlayOneShot(landSound, soundPos.transform.position);
	}

	public void Footstep(int hitMaterialID, Vector3 playPosition)
	{
		// The third argument is 1 when sprinting and 0.1 otherwise; metal halves it again, for
		// example to 0.05 while walking.
		float num = 1f;
		if (!input.isSpringting)
		{
			num = 0.1f;
		}
		switch (hitMaterialID)
		{
		case 0:
			RuntimeManager.PlayOneShot(stepGround, playPosition, num);
			break;
		case 1:
			RuntimeManager.PlayOneShot(stepStone, playPosition, num);
			break;
		case 2:
			RuntimeManager.PlayOneShot(stepWood, playPosition, num);
			break;
		case 3:
			RuntimeManager.PlayOneShot(stepMetal, playPosition, num * 0.5f);
			break;
		case 4:
			RuntimeManager.PlayOneShot(stepMeat, playPosition, num);
			break;
		case 5:
			RuntimeManager.PlayOneShot(stepWater, playPosition, num);
			break;
		case 6:
			RuntimeManager.PlayOneShot(stepAsphalt, playPosition, num);
			break;
		}
	}
}
