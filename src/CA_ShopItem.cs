/*
 * A serializable shop entry: either a buyable item with cost, ammo and attachments, or a category
 * header with colors.
 */
using UnityEngine;

[System.Serializable]
public class CA_ShopItem
{
	public enum ItemType
	{
		Item,
		Category
	}

	public ItemType itemType;

	public GameObject item;
	public GameObject[] attachments;
	public int ammo = 60;
	public int cost;

	public string categoryName;
	public Color categoryColor;
	public Color itemColor;
}
