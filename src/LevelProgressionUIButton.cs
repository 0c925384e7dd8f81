/*
 * Sends this button's sibling index to the parent bar as the chosen colour, which SetSelectedColor
 * saves when it changes.
 */
using UnityEngine;

public class LevelProgressionUIButton : MonoBehaviour
{
    public void Click(){
        GetComponentInParent<LevelProgressionUI>().SetSelectedColor(transform.GetSiblingIndex());
    }
}
