/*
 * For the local player holding this item, shows onModel while aiming down sights and offModel
 * otherwise.
 */
using UnityEngine;

public class ScopeModelSwitcher : MonoBehaviour
{
    public GameObject onModel;
    public GameObject offModel;

    HoldableObject holdable;
    // Start is called before the first frame update
    void Start()
    {
        holdable = GetComponentInParent<HoldableObject>();
        // Removes this component if the item isn't held when Start runs.
        if (!holdable || !holdable.isHeld)
            Destroy(this);
    }


    // Update is called once per frame
    void Update()
    {
        if (!holdable || !holdable.isHeld || !holdable.m_player || holdable.m_player != Player.localPlayer)
            return;
        
             if (Player.localPlayer.input.IsADS)
        {
            // The models are swapped only when the state changes, so SetActive isn't called every
            // frame.
            if (!onModel.activeSelf)
            {
                onModel.SetActive(true);
                offModel.SetActive(false);
            }
        }
        else
        {
            if (onModel.activeSelf)
            {
                onModel.SetActive(false);
                offModel.SetActive(true);
            }
        }



    }
}
