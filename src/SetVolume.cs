using UnityEngine;

public class SetVolume : MonoBehaviour
{

	// Start is called before the first frame update
	void Start()
	{

	}

	
}
