/*
 * Shows obj only while the menu state is Options, rechecked every LateUpdate so it tracks state
 * changes made elsewhere.
 */
using UnityEngine;

public class TransitionOptions : MonoBehaviour
{
    public GameObject obj;

    private void Start()
    {
    }

    private void LateUpdate()
    {
        if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Options)
        {
            obj.SetActive(value: true);
        }
        else
        {
            obj.SetActive(value: false);
        }
    }
}
