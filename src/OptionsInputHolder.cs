/*
 * Holds the slider and arrow prefabs that OptionsButton rows clone.
 */
using UnityEngine;

public class OptionsInputHolder : MonoBehaviour
{
    public GameObject slider;
    public GameObject arrows;
}
