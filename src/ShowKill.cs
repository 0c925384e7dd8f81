using UnityEngine;

public class ShowKill : MonoBehaviour
{
	public static int TotalKills = 0;
	// Start is called before the first frame update
	void Start()
	{

		TotalKills = 0;
	}


	public void GetKill()
	{

		TotalKills += 1;
		InventoryUI.instance.GetComponentInChildren<KillFeedback>().AddRekt("YOU KILLED A TARGET DUMMY", TotalKills);
	}
}
