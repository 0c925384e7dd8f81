using UnityEngine;

public class SetLinePositions : MonoBehaviour
{

	public Transform[] positions;

	LineRenderer line;
	// Start is called before the first frame update
	void Start()
	{
		line = GetComponent<LineRenderer>();
	}

	void LateUpdate()
	{
		for (int i = 0; i < positions.Length; i++)
		{

			line.SetPosition(i, positions[i].position);
		}
	}
}
