/*
 * Hides and shows a road object. TurnOff retargets to a found ERModularBase and keeps the
 * reference, because FindObjectOfType cannot find the road once it is inactive.
 */
using UnityEngine;
using EasyRoads3Dv3;

public class ToggleRoad : MonoBehaviour
{
    public GameObject target;

    public void TurnOff()
    {
        ERModularBase road = FindObjectOfType<ERModularBase>();
        if (road != null)
            target = road.gameObject;

        target.SetActive(false);
    }

    public void TurnOn()
    {
        target.SetActive(true);
    }
}
