/*
 * Builds one shop column from an ordered list of entries. A Category entry spawns a header and
 * sets the colors used by the item buttons after it. An Item entry spawns a buy button showing
 * name, icon and cost.
 */
using UnityEngine;
using TMPro;

public class CA_ShopGunRow : MonoBehaviour
{
	public CA_ShopItem[] shopItems;
	public GameObject categoryItem;
	public GameObject itemItem;
	public Color catC = Color.black;
	public Color itemC = Color.black;

	/// <summary>
	/// Resets each entry to no attachments and zero ammo before any purchase reads them, which
	/// overrides inspector values.
	/// </summary>
	private void Awake() {
		for (int i = 0; i < shopItems.Length; i++) {
			shopItems[i].attachments = new GameObject[0];
			shopItems[i].ammo = 0;
		}
	}

	private void Start() {
		Go();
	}

	public void Go() {
		for (int i = transform.childCount - 1; i >= 0; i--) {
			DestroyImmediate(transform.GetChild(0).gameObject);
		}

		for (int i = 0; i < shopItems.Length; i++) {
			if (shopItems[i].itemType == CA_ShopItem.ItemType.Category) {
				// These colors carry over to every following item until the next category entry.
				catC = shopItems[i].categoryColor;
				itemC = shopItems[i].itemColor;
				GameObject spawned = Instantiate(categoryItem);
				spawned.transform.parent = transform;
				spawned.transform.localScale = Vector3.one;
				spawned.GetComponentInChildren<TextMeshProUGUI>().text = shopItems[i].categoryName;
				spawned.GetComponent<UnityEngine.UI.Image>().color = catC;
			}

			if (shopItems[i].itemType == CA_ShopItem.ItemType.Item) {
				GameObject spawned = Instantiate(itemItem);
				spawned.GetComponent<CA_ItemButton>().item = shopItems[i];
				spawned.transform.parent = transform;
				spawned.transform.localScale = Vector3.one;
				spawned.GetComponent<UnityEngine.UI.Image>().color = itemC;
				// Removes "Blessing of" from the pickup name and upper-cases the rest. For
				// example, "Blessing of Speed" becomes " SPEED", keeping its leading space.
				spawned.GetComponentInChildren<TextMeshProUGUI>().text = shopItems[i].item.GetComponent<Pickup>().itemName.Replace("Blessing of", "").ToUpper();
				spawned.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite = LootDatabase.Instance.GetDataEntry(shopItems[i].item.GetComponent<Pickup>().m_itemIndex).weaponIcon;
				// Hides the icon image when the loot database entry has no icon.
				if (spawned.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite == null) {
					spawned.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().enabled = false;
				}

				spawned.transform.Find("Cost").GetComponent<TextMeshProUGUI>().text = "$" + shopItems[i].cost.ToString();
			}
		}
	}
}
