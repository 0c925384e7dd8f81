using UnityEngine;

public class SpectatorCameraSmoothing : MonoBehaviour
{
	Quaternion currentRot;
	// Start is called before the first frame update
	void Start()
	{
		if (transform.root.GetComponent<Player>() == Player.localPlayer)
			this.enabled = false;
	}


	private void LateUpdate()
	{

		currentRot = Quaternion.Lerp(currentRot, transform.parent.rotation, Time.deltaTime * 3);

		transform.rotation = currentRot;
	}
}
