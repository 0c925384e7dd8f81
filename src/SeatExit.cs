/*
 * Empty component; Seat uses its position for the water-ejection check.
 */
using UnityEngine;

public class SeatExit : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
