/*
 * Holds a seats array and exposes Eject, whose body is empty, so calling it does nothing.
 */
using UnityEngine;

public class EjectPlayersOnCollision : MonoBehaviour
{
	public Seat[] seats;

	public void Eject()
	{
	}
}
