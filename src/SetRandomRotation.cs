using UnityEngine;

public class SetRandomRotation : MonoBehaviour
{
	public Vector3 min;
	public Vector3 max;
	// Start is called before the first frame update
	void Start()
	{


		transform.localEulerAngles = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
	}


}
