/*
 * Marks an object as a spawn point carrying a public numeric ID.
 */
using UnityEngine;

public class SpawnPointTAG : MonoBehaviour
{
    public int ID;
}
