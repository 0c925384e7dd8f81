/*
 * Each frame, zeroes the object's roll (its Z Euler angle) while keeping its X and Y angles.
 */
using UnityEngine;

public class KillZRotation : MonoBehaviour
{
    void Start ()
    {
		
	}
	void Update ()
	{
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
    }
}
