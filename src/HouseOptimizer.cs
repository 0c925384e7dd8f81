/*
 * Optimize finds every HouseData in the scene and passes only the first one to OptimizeNewHouse,
 * which returns null without doing any work.
 */
using UnityEngine;

public class HouseOptimizer : MonoBehaviour {
	public void Optimize() {
		HouseData[] houses = FindObjectsOfType<HouseData>();
		OptimizeNewHouse(houses[0]);
	}
	public GameObject OptimizeNewHouse(HouseData data) {
		return null;
	}
}
