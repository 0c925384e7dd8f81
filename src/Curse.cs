/*
 * Base for curses and blessings. Subclasses set up their effect in CurseInit, grow it in
 * CurseAddStack and undo it in ReleaseCurse, while this class holds the shared name, rarity, color
 * and stack count. Helpers map rarity to a display color, rebuild the name from the object's
 * trailing digit, derive a key by stripping rarity words, and reset cooldowns through a
 * BlessingCooldownHandler found under the same root.
 */
using UnityEngine;

public abstract class Curse : MonoBehaviour
{
	public enum Rarity : byte
	{
		Common,
		Rare,
		Epic,
		Legendary
	}

	public int numberOfStacks = 1;

	public string curseName = "Curse of no name";

	public float cooldown = 1f;

	public CurseStatDescription[] statDescriptions;

	public Rarity rarity;

	public Color identityColor;

	public Sprite identitySprite;

	public static Color commonColor = new Color(1f, 1f, 1f);

	public static Color rareColor = new Color(0.3f, 0.75f, 1f);

	public static Color epicColor = new Color(1f, 0.35f, 0.7f);

	public static Color legendaryColor = new Color(1f, 0.75f, 0.3f);

	private BlessingCooldownHandler cdHandler;

	public abstract void CurseInit();

	public abstract void CurseAddStack();

	public abstract void ReleaseCurse();

	/// <summary>
	/// Reads the rarity from the last character of the object's name: 2 is rare, 3 epic, 4
	/// legendary and any other digit common, while a non-digit makes int.Parse throw. It then puts
	/// that rarity in front of the name with the old rarity words removed, so object "Speed3" with
	/// "Blessing of Rare Speed" becomes "Epic speed".
	/// </summary>
	private void FixNameAndRarity()
	{
		string text = "common";
		Rarity rarity = Rarity.Common;
		int num = int.Parse(base.gameObject.name.ToCharArray()[base.gameObject.name.ToCharArray().Length - 1].ToString());
		if (num == 2)
		{
			text = "rare";
			rarity = Rarity.Rare;
		}
		if (num == 3)
		{
			text = "epic";
			rarity = Rarity.Epic;
		}
		if (num == 4)
		{
			text = "legendary";
			rarity = Rarity.Legendary;
		}
		this.rarity = rarity;
		string text2 = curseName.ToUpper().Replace("BLESSING OF ", "");
		text2 = text2.Replace("COMMON ", "");
		text2 = text2.Replace("RARE ", "");
		text2 = text2.Replace("EPIC ", "");
		text2 = text2.Replace("LEGENDARY ", "");
		curseName = text + " " + text2;
		curseName = curseName.ToLower();
		curseName = UppercaseFirst(curseName);
	}

	private string UppercaseFirst(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return string.Empty;
		}
		char[] array = s.ToCharArray();
		array[0] = char.ToUpper(array[0]);
		return new string(array);
	}

	internal static Color GetColor(Curse blessings)
	{
		if (blessings.rarity == Rarity.Common)
		{
			return commonColor;
		}
		if (blessings.rarity == Rarity.Rare)
		{
			return rareColor;
		}
		if (blessings.rarity == Rarity.Epic)
		{
			return epicColor;
		}
		return legendaryColor;
	}

	/// <summary>
	/// Upper-cases the name, removes "BLESSING OF" and each rarity word, then removes all spaces,
	/// so "Rare blessing of speed" gives "SPEED".
	/// </summary>
	public string GetBlessingKeyName()
	{
		return curseName.ToUpper().Replace("BLESSING OF", "").ToUpper().Replace("COMMON", "")
			.ToUpper()
			.Replace("RARE", "")
			.ToUpper()
			.Replace("EPIC", "")
			.ToUpper()
			.Replace("LEGENDARY", "")
			.Replace(" ", "");
	}

	/// <summary>
	/// Caches the handler after the first successful lookup; if none exists under the root, the
	/// call does nothing and searches again next time.
	/// </summary>
	public void ResetCD()
	{
		if (!cdHandler)
		{
			cdHandler = base.transform.root.GetComponentInChildren<BlessingCooldownHandler>();
		}
		if ((bool)cdHandler)
		{
			cdHandler.ResetMyCD(this);
		}
	}
}
