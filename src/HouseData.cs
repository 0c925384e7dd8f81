/*
 * Stores a house prefab GUID as a serialized string. The string is parsed again on every get, and
 * MakeNewID replaces it with a new random GUID.
 */
using UnityEngine;

public class HouseData : MonoBehaviour {

	[SerializeField] string HousePrefabID;

	public System.Guid HousePrefabGuID {
		get {
			System.Guid g = new System.Guid(HousePrefabID);
			return g;
		}
		set {
			HousePrefabID = value.ToString();
		}
	}


	public void MakeNewID() {
		HousePrefabGuID = System.Guid.NewGuid();
	}

}
