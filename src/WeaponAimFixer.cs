/*
 * Component whose Start is empty, so it does nothing.
 */
using UnityEngine;

public class WeaponAimFixer : MonoBehaviour
{
	void Start ()
    {
		
	}
}
