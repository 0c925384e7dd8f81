/*
 * Every frame it replaces the rigidbody's constraints with frozen X and Z position, which leaves Y
 * movement and rotation free and clears any other constraint flags.
 */
using UnityEngine;

public class TryToStayInPlace : MonoBehaviour
{
	Rigidbody rig;
	public void Start()
	{
		rig = GetComponent<Rigidbody>();
	}

	private void Update()
    {
		rig.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
	}
}
