/*
 * Marks a loot pickup as a blessing and holds the curse prefab it grants; inventory, loot and
 * pickup UI read its name, rarity and colour from it.
 */
using UnityEngine;

public class BlessingPickup : MonoBehaviour
{
    public Curse currentBlessing;
}
