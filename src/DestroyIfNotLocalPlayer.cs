/*
 * Waits until a local player exists, then keeps this object only on that player's rig. There it
 * removes just this component; on other players it deactivates or destroys the whole object.
 */
using UnityEngine;

public class DestroyIfNotLocalPlayer : MonoBehaviour
{
	public bool disableInsteadOfDestroy;

	private Player player;

	private void Awake()
	{
		player = base.transform.root.GetComponent<Player>();
	}

	private void Update()
	{
		if (Player.localPlayer != null)
		{
			if (player == Player.localPlayer)
			{
				Object.Destroy(this);
			}
			else if (disableInsteadOfDestroy)
			{
				base.gameObject.SetActive(value: false);
			}
			else
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
