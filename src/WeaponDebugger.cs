/*
 * Debug helper on the player. For the locally controlled player outside network matches, it grants
 * 999 of each listed ammo item. LoadWeapon spawns a weapon from the weapons array and picks it up
 * through the InteractionHandler.
 */
using UnityEngine;

public class WeaponDebugger : MonoBehaviour
{
    private GameObject[] weapons;
    
    private InteractionHandler pickupHandler;
    public GameObject[] ammo;

    // Start is called before the first frame update
    void Start()
    {
        // Disables itself on players without control, so its Update no longer runs for them.
        if (!GetComponent<HasControl>().hasControl)
        {
            enabled = false;
            return;
        }

        // In a network match it stays enabled but skips the handler lookup and the ammo grant.
        if (Landfall.Network.PhotonServerConnector.IsNetworkMatch)
            return;

        pickupHandler = GetComponent<InteractionHandler>();

        for (int i = 0; i < ammo.Length; i++)
        {
            // Each ammo prefab needs a Pickup, whose item index is used to add 999 units to the
            // inventory.
            GetComponent<Player>().m_inventory.AddItem(ammo[i].GetComponent<Pickup>().m_itemIndex, 999);
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    void LoadWeapon(int weaponID)
    {
        // Held function keys add tens to the index and stack: weaponID 2 with F3 and F4 held
        // becomes 32.
        if (Input.GetKey(KeyCode.F3))
            weaponID += 10;
        if (Input.GetKey(KeyCode.F4))
            weaponID += 20;
        if (Input.GetKey(KeyCode.F5))
            weaponID += 30;
        if (Input.GetKey(KeyCode.F6))
            weaponID += 40;
        if (Input.GetKey(KeyCode.F7))
            weaponID += 50;
        if (Input.GetKey(KeyCode.F8))
            weaponID += 60;
        if (Input.GetKey(KeyCode.F9))
            weaponID += 70;
        if (Input.GetKey(KeyCode.F10))
            weaponID += 80;
        if (Input.GetKey(KeyCode.F11))
            weaponID += 90;



        // The final index must fall inside weapons; the new instance is handed to the pickup
        // handler.
        GameObject weapon = Instantiate(weapons[weaponID]);
        pickupHandler.PickUp(weapon.GetComponent<Pickup>());
    }
}
