/*
 * Dresses the character with gear chosen from its spawn position, then shows one randomly picked
 * weapon set.
 */
using UnityEngine;

public class RandomizeClothesByAwakePosition : MonoBehaviour
{
    public GameObject[] clothSets;
    public GameObject[] weaponSets;
    void Start()
    {
        // Equal positions always give equal values, e.g. x 1.234 and z 2.5 give 123 + 250 = 373.
        int hash = (int)(this.transform.position.x * 100) + (int)(this.transform.position.z * 100);
        CharacterGearHandler handler = GetComponentInChildren<CharacterGearHandler>(true);
        handler.Init();
        handler.RandomizeGear(hash);
        weaponSets[Random.Range(0, weaponSets.Length)].SetActive(true);
    }
}
