/*
 * Component that only stores one Material reference for other code to read.
 */
using UnityEngine;

public class MaterialHolder : MonoBehaviour
{
	public Material material1;
}
