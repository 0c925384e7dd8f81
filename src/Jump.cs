/*
 * On Start, launches the Skydiving component on this object along world forward.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<Skydiving>().Launch(Vector3.forward);
	}
}
