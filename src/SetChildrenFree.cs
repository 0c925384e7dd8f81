/*
 * Detaches every direct child to the scene root during Awake, keeping each child's world position.
 */
using UnityEngine;

public class SetChildrenFree : MonoBehaviour
{



	void Awake()
	{

		// The children are collected first, because unparenting lowers childCount and shifts child
		// indices during the loop.
		Transform[] newParent = new Transform[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
		{

			newParent[i] = transform.GetChild(i);
		}

		for (int i = 0; i < newParent.Length; i++)
		{
			newParent[i].SetParent(null, true);
		}
	}
}
