using UnityEngine;
using EasyRoads3Dv3;

public class ToggleRoad : MonoBehaviour
{
    public GameObject target;

    public void TurnOff()
    {
        target = FindObjectOfType<ERModularBase>().gameObject;

        target.SetActive(false);
    }

    public void TurnOn()
    {
        target.SetActive(true);
    }
}
