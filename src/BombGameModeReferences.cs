/*
 * Holds the inspector-assigned start weapon for the bomb game mode and returns it on request.
 */
using UnityEngine;

public class BombGameModeReferences : MonoBehaviour
{
    [SerializeField]
    private Pickup m_StartWeapon = null;

    public Pickup GetStartWeapon()
    {
        return m_StartWeapon;
    }
}
