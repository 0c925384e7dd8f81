/*
 * Rebuilds each EasyRoads modular road from the children of this object, where child i drives
 * modularRoad[i]. The road is trimmed to two markers, which move to the first two grandchildren,
 * and each further grandchild adds one marker. A final pass resets every marker position.
 * modularRoad needs at least one entry per child.
 */
using EasyRoads3Dv3;
using UnityEngine;

public class PointsIntoRoad : MonoBehaviour
{
	public Transform roadTarget;

	public ERModularRoad[] modularRoad;

	private void Start()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			ERModularRoad eRModularRoad = modularRoad[i];
			for (int num = eRModularRoad.road.GetMarkerCount() - 1; num >= 0; num--)
			{
				if (num > 1)
				{
					eRModularRoad.road.DeleteMarker(num);
				}
			}
			for (int j = 0; j < base.transform.GetChild(i).childCount; j++)
			{
				if (j == 0 || j == 1)
				{
					eRModularRoad.road.SetMarkerPosition(j, base.transform.GetChild(i).GetChild(j).transform.position);
				}
				else
				{
					eRModularRoad.road.AddMarker(base.transform.GetChild(i).GetChild(j).transform.position);
				}
			}
			for (int k = 0; k < base.transform.GetChild(i).childCount; k++)
			{
				eRModularRoad.road.SetMarkerPosition(k, base.transform.GetChild(i).GetChild(k).transform.position);
			}
		}
	}
}
