/*
 * Buys the assigned shop item when the money check passes. In a network match it sends a request
 * carrying cost, item index, ammo index, ammo and attachments to the server handler. Otherwise it
 * deducts the cost locally and picks up a new copy of the item.
 */
using UnityEngine;
using Landfall.Network;

public class CA_ItemButton : MonoBehaviour {

	public CA_ShopItem item;

	public void Buy() {
		if (GM_Money.instance.CanBuy(item.cost)) {
			if (PhotonServerConnector.IsNetworkMatch) {
				var pickup = item.item.GetComponent<Pickup>();
				var gun = item.item.GetComponent<Gun>();
				Debug.LogError("Requesting to buy eh.. SOmething");

				// -1 marks an item that has no Gun component or a gun with no ammo type.
				int ammoItemIndex = (gun != null && gun.m_ammoType != null) ? gun.m_ammoType.GetComponent<Pickup>().m_itemIndex : -1;
				BuyGunWrapper buyGunWrapper = new BuyGunWrapper(item.cost, pickup.m_itemIndex, ammoItemIndex, item.ammo, item.attachments);
				PhotonServerHandler.instance.RequestBuyWeapon(buyGunWrapper);
			} else {
				if (GM_Money.instance.Buy(item.cost)) {
					Player.localPlayer.m_interactionHandler.PickUp(Instantiate(item.item.GetComponent<Pickup>()), false,
						Pickup.EquipSlots.None, -1);
				}
			}

		}
	}

}
