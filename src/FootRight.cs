using UnityEngine;

public class FootRight : MonoBehaviour
{
	// Does nothing
}
