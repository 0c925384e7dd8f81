using FMOD.Studio;
using UnityEngine;
using FMODUnity;
public class SetSFXPosition : MonoBehaviour
{

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
