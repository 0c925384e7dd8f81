using UnityEngine;

public class SetProjectileSpeed : MonoBehaviour
{
	public float multiplier = 1;
	// Start is called before the first frame update
	void Start()
	{
		GetComponentInParent<MoveTransform>().MultiplyVel(multiplier);
	}


}
