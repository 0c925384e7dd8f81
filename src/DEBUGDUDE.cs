/*
 * Debug helper that keeps this object on the shoot position of the local player's right weapon.
 * The up and down arrows push that shoot position 50 units forward or back along its own axis.
 */
using UnityEngine;

public class DEBUGDUDE : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (!Player.localPlayer.GetComponent<WeaponHandler>().rightWeapon)
        {
            return;
        }
        Transform transform = Player.localPlayer.transform.root.GetComponent<WeaponHandler>().rightWeapon.gameObject.GetComponentInChildren<ShootPosition>().transform;
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            transform.transform.position += transform.forward * 50;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            transform.transform.position += transform.forward * -50;
        }

        this.transform.position = transform.position;
    }
}
