/*
 * Coordinates the cabins and accepts one floor request at a time. It sends the open cabin away,
 * then opens the requested floor's cabin after globalCD seconds. While isMoving is set, new
 * requests are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ElevatorHandler : MonoBehaviour
{
    private Elevator[] elevators;
    private bool isMoving;
    public float globalCD = 5f;
    /// <summary>
    /// Index into elevators of the open cabin. Start opens this cabin, so with the default of 1
    /// there must be at least two cabins.
    /// </summary>
    public int currentOpenElevator = 1;

    public void GoToFloor(int newFloor)
    {
        if (newFloor == currentOpenElevator)
            return;

        if (isMoving)
        {
            return;
        }
        elevators[currentOpenElevator].GoToFloor(newFloor);
        isMoving = true;
        // Set before the coroutine starts so that DoElevatorTransition opens the destination
        // cabin.
        currentOpenElevator = newFloor;
        StartCoroutine(DoElevatorTransition());
    }

    IEnumerator DoElevatorTransition()
    {
        yield return new WaitForSeconds(globalCD);
        isMoving = false;
        elevators[currentOpenElevator].OpenElevator();
    }

    private void Start()
    {
        elevators = GetComponentsInChildren<Elevator>();
        elevators[currentOpenElevator].OpenElevator();
    }
}
