/*
 * Ticking execute in the inspector, even in edit mode, turns on every MeshRenderer under this
 * object once and then clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnableChildrenMeshRenderers : MonoBehaviour
{
	public bool execute;

	private void Update()
	{
		if (execute)
		{
			execute = false;
			Execute();
		}
	}

	private void Execute()
	{
		MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();

		foreach (var mr in mrs)
		{
			mr.enabled = true;
		}
	}
}
