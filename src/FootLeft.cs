using UnityEngine;

public class FootLeft : MonoBehaviour
{
	// Does nothing
}
