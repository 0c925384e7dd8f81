// Looting and the inventory: interacting with a pickup in view, the inventory screen's rows,
// using an item from it and dragging an equipped weapon out onto the ground.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests spawn a player with PlayerSceneTest's helpers and drive it by key presses, UI pointer
    /// events and runs of frames.
    /// </summary>
    public class InventoryTests : PlayerSceneTest
    {
        /// <summary>Drops an item 1.5 m before the player's view, looks at it, presses Interact (F) and
        /// runs the seconds given.</summary>
        private static Pickup InteractInView(Player player, int index, float seconds)
        {
            // The spot is 1.5 m from the camera along the direction xRot faces.
            Pickup pickup = Drop(index, player.m_playerCamera.transform.position + player.xRot.forward * 1.5f);
            Aim(player, pickup.transform.position);
            // One frame passes between aiming and pressing F, so the press comes after a frame
            // with the pickup in view.
            Frames(1);
            Input.Press(KeyCode.F);
            Engine.RunSeconds(seconds);
            return pickup;
        }

        [Fact]
        public void InteractingWithPickupsInViewPutsAmmoInTheBackpackAndTheRifleInHand()
        {
            Player player = Spawn();
            Pickup ammo = InteractInView(player, Host.LootPrefabs.RifleAmmo, 0.3f);

            // Unity's == null is true for a destroyed pickup, so the ammo was taken in; its 30
            // rounds sit in the backpack.
            Assert.True(ammo == null);
            Assert.Equal(30, player.m_inventory.HowManyExistsInInventoryOfType(Host.LootPrefabs.RifleAmmo));

            // The rifle gets 1 s, longer than the ammo's 0.3 s.
            Pickup rifle = InteractInView(player, Host.LootPrefabs.Rifle, 1f);

            Assert.True(rifle == null);
            Assert.Equal(1, player.m_inventory.items[Host.LootPrefabs.Rifle].m_quanitity);
            Assert.Equal(Host.LootPrefabs.Rifle, player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot02).m_itemIndex);
            Assert.Equal(Pickup.EquipSlots.WeaponSlot02, player.m_weaponHandler.CurrentWeapon);
            // The 30 backpack rounds move into the gun: 30 loaded, 0 left in the backpack.
            Assert.Equal(30, player.m_weaponHandler.rightWeapon.gun.bullets);
            Assert.Equal(0, player.m_inventory.HowManyExistsInInventoryOfType(Host.LootPrefabs.RifleAmmo));
            AssertNoExceptions();
        }

        [Fact]
        public void ARiflePickedUpWhileOneIsHeldTakesItsPlaceAndTheOldOneDropsToTheWorld()
        {
            Player player = Spawn();
            player.m_interactionHandler.PickUp(Lying(Host.LootPrefabs.Rifle));
            Frames(1);
            // Kept to check below that the held rifle's object is destroyed when the second rifle
            // replaces it.
            GameObject held = player.m_weaponHandler.rightWeapon.gameObject;

            player.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.Rifle, new Vector3(5f, 0f, 0f)));
            Frames(1);

            Assert.Equal(1, player.m_inventory.items[Host.LootPrefabs.Rifle].m_quanitity);
            Assert.Equal(Pickup.EquipSlots.WeaponSlot02, player.m_inventory.GetAllEquipedSlots());
            Assert.True(held == null);
            Assert.NotNull(player.m_weaponHandler.rightWeapon);
            // Still one rifle and only slot 2 equipped; exactly one rifle pickup in the world can
            // be interacted with, the old rifle dropped back.
            Assert.Single(Object.FindObjectsOfType<Pickup>(), p => p.m_itemIndex == Host.LootPrefabs.Rifle && p.canInteract);

            Input.Press(KeyCode.Alpha1);
            Frames(1);
            // Key 1 selects the empty first weapon slot, so nothing is in hand; key 2 brings the
            // rifle back.
            Assert.Null(player.m_weaponHandler.rightWeapon);
            Input.Press(KeyCode.Alpha2);
            Frames(1);
            Assert.NotNull(player.m_weaponHandler.rightWeapon);
            AssertNoExceptions();
        }

        [Fact]
        public void TheOpenInventoryListsTheBackpackAndARightClickedBandageHealsAfterItsTime()
        {
            Player player = Spawn();
            player.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.RifleAmmo, Vector3.zero));
            player.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.Bandage, Vector3.zero));
            // The health left after 80 damage is the base the bandage heal is measured from.
            player.m_playerDeath.TakeDamage(Vector3.up * 80f, player.m_hip.transform.position);
            float hurt = player.m_playerDeath.health;
            HoldStill(player);

            Input.Press(KeyCode.Tab);
            Frames(1);
            Assert.True(Player.usingInterface);
            Transform rows = InventoryUI.instance.transform.Find("InventoryCanvas/InventoryContent");
            Assert.True(rows.gameObject.activeInHierarchy);
            UIItem[] items = rows.GetComponentsInChildren<UIItem>();
            // Names are sorted so the check doesn't depend on row order.
            Assert.Equal(new[] { "Bandage", "Rifle Ammo" }, items.Select(i => i.m_itemName.text).OrderBy(n => n));
            Assert.Equal("30", items.First(i => i.m_index == Host.LootPrefabs.RifleAmmo).m_itemCount.text);

            // A right-click on the bandage row uses it, which closes the inventory and starts
            // healing.
            items.First(i => i.m_index == Host.LootPrefabs.Bandage).OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Right });
            Frames(1);
            Assert.False(Player.usingInterface);
            Assert.True(player.m_healing.isHealing);
            Engine.RunSeconds(2.2f);

            Assert.False(player.m_healing.isHealing);
            // After 2.2 s healing is over, health is up by 30 and the bandage is used up.
            Assert.Equal(hurt + 30f, player.m_playerDeath.health, 3);
            Assert.Equal(0, player.m_inventory.HowManyExistsInInventoryOfType(Host.LootPrefabs.Bandage));
            AssertNoExceptions();
        }

        [Fact]
        public void DraggingTheRiflesSlotOntoTheGroundDropsItBackIntoTheWorldWithItsBullets()
        {
            Player player = Spawn();
            Arm(player);
            Input.Press(KeyCode.Tab);
            Frames(1);
            WeaponSlot slot = InventoryUI.instance.GetComponentsInChildren<WeaponSlot>().First(s => s.slot == InventoryUI.DragDropSlot.Weapon02);
            Assert.Equal("Rifle", slot.transform.Find("Contents/WeaponName").GetComponent<TMPro.TextMeshProUGUI>().text);

            // Mouse0 is held before the pointer-down so the drag starts, and stays held until the
            // drop target is entered.
            Input.Hold(KeyCode.Mouse0);
            slot.OnPointerDown(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
            Frames(1);
            Assert.True(InventoryUI.IsDragging);
            // Entering the NearbyRaycast slot makes the ground the drop target; the release drops
            // there, and two frames let the drop finish.
            InventoryUI.instance.transform.Find("DragCanvas/NearbyRaycast").GetComponent<UIItemSlot>().OnPointerEnter(new PointerEventData(null));
            Input.Release(KeyCode.Mouse0);
            Frames(2);

            Assert.False(InventoryUI.IsDragging);
            Assert.Null(player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot02));
            Assert.Null(player.m_weaponHandler.rightWeapon);
            Pickup dropped = Object.FindObjectsOfType<Pickup>().Single(p => p.m_itemIndex == Host.LootPrefabs.Rifle && p.canInteract);
            // The rifle's 30 bullets go back into the backpack and the rifle lands within 2 m of
            // the torso.
            Assert.Equal(30, player.m_inventory.HowManyExistsInInventoryOfType(Host.LootPrefabs.RifleAmmo));
            Assert.True(Vector3.Distance(dropped.transform.position, player.m_torso.transform.position) < 2f);
            AssertNoExceptions();
        }
    }
}
