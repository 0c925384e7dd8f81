/*
 * Fills a weapon equipment slot for the local player. Setup shows or hides the turnOffWhenEmpty
 * objects depending on whether the slot holds a weapon. It then writes the weapon name, its ammo
 * type, the loaded ammo for this slot and the spare ammo in the inventory. For weapons that take
 * attachments, it shows one frame per slot the weapon offers and puts the attached item's icon in
 * it, leaving the icon hidden when nothing is attached.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class WeaponSlot : UIItemSlot {

    [SerializeField]
    private TextMeshProUGUI weaponName;
    [SerializeField]
    private TextMeshProUGUI ammoType;
    [SerializeField]
    private TextMeshProUGUI ammoCount;
    [SerializeField]
    private TextMeshProUGUI extraCount;
    [SerializeField]
    private Image scopeSlot;
    [SerializeField]
    private Image barrelSlot;
    [SerializeField]
    private Image sideBarrelSlot;

    public override void Setup(Pickup.EquipSlots slot)
    {
        Pickup weapon = Player.localPlayer.m_inventory.GetEquipmentInSlot(slot);
        if (weapon)
        {
            for (int i = 0; i < turnOffWhenEmpty.Length; i++)
            {
                turnOffWhenEmpty[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < turnOffWhenEmpty.Length; i++)
            {
                turnOffWhenEmpty[i].gameObject.SetActive(false);
            }
        }
        // Turn everything off at first
        scopeSlot.gameObject.SetActive(false);
        barrelSlot.gameObject.SetActive(false);
        sideBarrelSlot.gameObject.SetActive(false);

        // Attachment frames stay hidden for an empty slot because the return comes after they are
        // turned off.
        if (!weapon) return;

        // The name and components come from the pickup looked up by the weapon's item index, not
        // from the equipped instance itself.
        Pickup pItem = Player.localPlayer.m_inventory.GetPickupFromIndex(weapon.m_itemIndex);
        weaponName.text = pItem.itemName;

        Gun gun = pItem.Gun;
        // Cleared first, so a weapon without ammo shows empty fields rather than earlier text.
        ammoCount.text = "";
        extraCount.text = "";
        ammoType.text = "";

        if (gun && gun.m_ammoType != null) {

            ammoType.text = gun.m_ammoType.GetComponent<Pickup>().itemName;

            // Slots other than the three weapon slots leave the loaded count empty.
            switch (slot) {
                case Pickup.EquipSlots.WeaponSlot01:
                    ammoCount.text = Player.localPlayer.m_inventory.weapon01Ammo.ToString();
                    break;
                case Pickup.EquipSlots.WeaponSlot02:
                    ammoCount.text = Player.localPlayer.m_inventory.weapon02Ammo.ToString();
                    break;
                case Pickup.EquipSlots.WeaponSlot03:
                    ammoCount.text = Player.localPlayer.m_inventory.weapon03Ammo.ToString();
                    break;
            }

            // Spare ammo is the inventory's count of the ammo pickup's item index.
            extraCount.text = Player.localPlayer.m_inventory.HowManyExistsInInventoryOfType(gun.m_ammoType.GetComponent<Pickup>().m_itemIndex).ToString();
        }

        TABGWeapon wep = pItem.TABGWeapon;

        if (wep) {
            Pickup.AttatchSlot[] availableSlots = wep.GetAllAvailableSlots();
            int[] items = null;
            // items runs parallel to attatchedSlots: items[y] is the item attached in
            // attatchedSlots[y].
            Pickup.AttatchSlot[] attatchedSlots = Player.localPlayer.m_inventory.GetAllAttatchedSlots(slot, out items);

            // Turn off all Images
            scopeSlot.transform.Find("Icon").GetComponent<Image>().enabled = false;
            barrelSlot.transform.Find("Icon").GetComponent<Image>().enabled = false;
            sideBarrelSlot.transform.Find("Icon").GetComponent<Image>().enabled = false;


            for (int i = 0; i < availableSlots.Length; i++) {
                Sprite icon = null;
                // If several attachments match one slot, the last match's icon is used.
                for (int y = 0; y < attatchedSlots.Length; y++) {
                    if (attatchedSlots[y] != availableSlots[i]) continue;

                    icon = LootDatabase.Instance.GetDataEntry(items[y]).icon;
                }

                Image img = null;

                switch (availableSlots[i]) {
                    case Pickup.AttatchSlot.Scope:
                        scopeSlot.gameObject.SetActive(true);
                        img = scopeSlot.transform.Find("Icon").GetComponent<Image>();
                        // The image is enabled only when there is an icon; the sprite is assigned
                        // even when null, so an empty frame shows no icon.
                        if (icon) {
                            img.enabled = true;
                        }

                        img.sprite = icon;
                        break;
                    case Pickup.AttatchSlot.Barrel:
                        barrelSlot.gameObject.SetActive(true);
                        img = barrelSlot.transform.Find("Icon").GetComponent<Image>();
                        if (icon) {
                            img.enabled = true;
                        }

                        img.sprite = icon;
                        break;
                    case Pickup.AttatchSlot.SideBarrel:
                        sideBarrelSlot.gameObject.SetActive(true);
                        img = sideBarrelSlot.transform.Find("Icon").GetComponent<Image>();
                        if(icon) {
                            img.enabled = true;
                        }

                        img.sprite = icon;
                        break;
                }
            }
        }
    }
}
