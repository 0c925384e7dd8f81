/*
 * Holds a healing amount and a healing time, both zero until set.
 */
using UnityEngine;

public class HealingItem : MonoBehaviour
{
    public float healingAmount = 0;
    public float healingTime = 0;
}
