/*
 * Keeps the object only in network matches whose root NetworkPlayer is a dev. Each LateUpdate
 * moves it onto an active child of gloriaParent, or back to its local origin when no child is
 * active.
 */
using Landfall.Network;
using UnityEngine;

public class DevObject : MonoBehaviour
{
	public Transform gloriaParent;

	private void Start()
	{
		if (!PhotonServerConnector.IsNetworkMatch || !base.transform.root.GetComponent<NetworkPlayer>().IsDev)
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void LateUpdate()
	{
		Transform transform = null;
		// Later active children overwrite earlier ones, so the active child with the highest index
		// wins.
		for (int i = 0; i < gloriaParent.childCount; i++)
		{
			if (gloriaParent.GetChild(i).gameObject.activeInHierarchy)
			{
				transform = gloriaParent.GetChild(i);
			}
		}
		if ((bool)transform)
		{
			base.transform.position = transform.position;
		}
		else
		{
			base.transform.localPosition = Vector3.zero;
		}
	}
}
