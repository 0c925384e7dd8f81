/*
 * Drives the altar menu for the local player. Start closes and initializes it only on that
 * player's object. Open shows the main panel, enables buttons by soul count and rolls three
 * blessings, keeping them until one is taken. Panels are swapped through GoToObject. A blessing
 * takes two clicks: the first in the rolled grid, the second in the player's slot grid. Each final
 * choice for blessing, revive or cleanse goes to the network player as a request with a fixed soul
 * cost, then the menu closes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Landfall.Network;

public class BlessingsMenu : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every menu instance; only Open and Close set it.
	/// </summary>
	public static bool IsOpen = false;
	/// <summary>
	/// Soul costs used both to enable buttons in CheckCosts and as the price sent with each
	/// request.
	/// </summary>
	const int COST_OF_BLESSING = 1;
	const int COST_OF_CLEANSE = 3;
	const int COST_OF_RESSURECT = 1;
	public enum CurrentState
	{
		menu,
		blessing,
		slots,
		cleanse,
		revive
	}
	
	[SerializeField]
	private Transform m_CleansingGrid;

	public CurrentState currentState = CurrentState.menu;
	public GameObject menuObject;
	public GameObject blessingsObject;
	public GameObject slotsObject;
	public GameObject reviveObject;
	public GameObject cleanseObject;
	
	public BlessingStatsHover blessingStatsHover;

	private AltarReviveHandler m_Handler;
	private NetworkPlayer m_NetworkPlayer;
	private CurseDatabase m_CurseDatabase;
	/// <summary>
	/// Starts true so the first Open rolls. It is cleared after rolling and set again only after a
	/// blessing request, so reopening shows the same three choices.
	/// </summary>
	private bool m_ShallRollNewBlessings = true;
	
	public Curse[] randomRolledBlessings;

	// set via inspector for now
	public Color commonColor;
	public Color rareColor;
	public Color epicColor;
	public Color legendaryColor;

	[SerializeField]
	private Button m_BlessButton;

	[SerializeField]
	private Button m_CleanseButton;

	[SerializeField]
	private Button m_ReviveButton;

	private Curse lastClickedBlessing;

	public GameObject gridObject;
	public GameObject slotsGrid;

	internal void StartHover(Curse myBlessing, GameObject clickedButton)
	{
		blessingStatsHover.gameObject.SetActive(true);
		blessingStatsHover.transform.position = clickedButton.transform.position;
		blessingStatsHover.ShowStats(myBlessing);
	}

	internal void EndHover()
	{
		blessingStatsHover.gameObject.SetActive(false);
	}

	void Start()
	{
		m_NetworkPlayer = GetComponentInParent<NetworkPlayer>();

		// Copies on non-local players return here and skip Close and Init.
		bool localCheck = (transform.root.GetComponent<Player>() != Player.localPlayer);
		if( localCheck )
		{
			return;
		}

		Close();
		Init();
	}

	private void Init()
	{
		m_CurseDatabase = CurseDatabase.Instance;
		cleanseObject.GetComponent<CleansingMenuUI>().Init(m_NetworkPlayer, this);
		reviveObject.GetComponent<RessurcetPlayerMenuUI>().Init(m_NetworkPlayer, this);
	}

	void Update()
	{
	}

	/// <summary>
	/// A click in the blessing state only moves to the slot grid. A click in the slots state sends
	/// the request with the clicked slot index and the blessing remembered from the first click.
	/// lastClickedBlessing is written after the branch, so the slot's own blessing is never what
	/// gets sent.
	/// </summary>
	public void ClickBlessing(Curse blessing, int clickedBlessingIndex)
	{
		if( currentState == CurrentState.blessing )
		{
			GoToSlots();
		}
		else if( currentState == CurrentState.slots )
		{
			ClickedBlessing(clickedBlessingIndex);
			Close();
		}

		lastClickedBlessing = blessing;
	}

	public void GoToMenu()
	{
		GoToObject(menuObject);
	}

	public void GoToBlessings()
	{
		currentState = CurrentState.blessing;
		GoToObject(blessingsObject);
		PopulateBlessings(randomRolledBlessings, gridObject);
	}

	public void GoToSlots()
	{
		currentState = CurrentState.slots;
		GoToObject(slotsObject);
		PopulateBlessings(m_NetworkPlayer.GetCurrentBlessings(), slotsGrid);
	}

	public void GoToCleanse()
	{
		currentState = CurrentState.cleanse;
		GoToObject(cleanseObject);
	}

	public void GoToRevive()
	{
		currentState = CurrentState.revive;
		GoToObject(reviveObject);
	}

	public void Close()
	{
		IsOpen = false;

		// Hides only the first child; this object stays active so Open can show it again.
		transform.GetChild(0).gameObject.SetActive(false);
	}

	public void Open(AltarReviveHandler handler)
	{
		m_Handler = handler;

		IsOpen = true;
		GoToMenu();
		transform.GetChild(0).gameObject.SetActive(true);

		// GoToObject leaves currentState alone, so the state is reset here.
		currentState = CurrentState.menu;
		CheckCosts();

		if( m_ShallRollNewBlessings )
		{
			RollNewBlessings();
		}
	}

	private void RollNewBlessings()
	{
		m_ShallRollNewBlessings = false;
		const int ROLLS = 3;
		randomRolledBlessings = new Curse[ROLLS];

		for( int i = 0; i < ROLLS; i++ )
		{
			randomRolledBlessings[i] = m_CurseDatabase.GetRandomBlessing().curse;
		}
	}

	private void CheckCosts()
	{
		// Example: with 2 souls, bless and revive (cost 1) are enabled and cleanse (cost 3) is
		// not.
		int souls = Player.localPlayer.m_inventory.GetCountOfSoulsInInventory();
		m_CleanseButton.interactable = (souls >= COST_OF_CLEANSE);
		m_BlessButton.interactable = (souls >= COST_OF_BLESSING);
		m_ReviveButton.interactable = (souls >= COST_OF_RESSURECT);
	}

	/// <summary>
	/// Walks the grid's children by index and reads the blessing at the same index, so the array
	/// needs at least as many entries as the grid has children. A null entry leaves that child
	/// showing what it showed before.
	/// </summary>
	private void PopulateBlessings(Curse[] blessings, GameObject gridTarget)
	{
		for (int i = 0; i < gridTarget.transform.childCount; i++)
		{
			if (blessings[i] == null)
			{
				continue;
			}

			// Starts as Common; a matching rarity check overrides both label and colour.
			string rarityString = "Common";
			Color blesColor = commonColor;
			if (blessings[i].rarity == Curse.Rarity.Rare)
			{
				rarityString = "Rare";
				blesColor = rareColor;
			}
			if (blessings[i].rarity == Curse.Rarity.Epic)
			{
				rarityString = "Epic";
				blesColor = epicColor;
			}
			if (blessings[i].rarity == Curse.Rarity.Legendary)
			{
				rarityString = "Legendary";
				blesColor = legendaryColor;
			}

			//Set BG and inner background
			gridTarget.transform.GetChild(i).GetComponent<Image>().color = blesColor;
			// The inner background reuses the rarity colour at alpha 0.025.
			gridTarget.transform.GetChild(i).Find("Ball/BGRID").GetComponent<Image>().color = new Color(blesColor.r, blesColor.g, blesColor.b, 0.025f);

			//Set Rarity Color and text
			gridTarget.transform.GetChild(i).Find("Rarity").GetComponent<TextMeshProUGUI>().text = rarityString;
			gridTarget.transform.GetChild(i).Find("Rarity").GetComponent<TextMeshProUGUI>().color = blesColor;

			//Set Blessing name and text
			gridTarget.transform.GetChild(i).Find("BlessingName").GetComponent<TextMeshProUGUI>().text = blessings[i].curseName;
			gridTarget.transform.GetChild(i).Find("BlessingName").GetComponent<TextMeshProUGUI>().color = blesColor;

			gridTarget.transform.GetChild(i).GetComponent<BlessingButton>().myBlessing = blessings[i];
		}
	}

	private void ClickedBlessing(int clickedBlessingIndex)
	{
		m_NetworkPlayer.ClientRequestSummonBlessing(clickedBlessingIndex, lastClickedBlessing, COST_OF_BLESSING);
		// Flags a fresh roll for the next Open, but only once a blessing is requested.
		m_ShallRollNewBlessings = true;
		Close();
	}

	public void ClickedTeamMate(TABGPlayerClient player)
	{
		m_NetworkPlayer.ClientRequestRespawnTeamMate(player, COST_OF_RESSURECT);
		Close();
	}

	public void ClickedCleanse(Curse curseToCleanse)
	{
		m_NetworkPlayer.ClientRequestCleanseCurse(curseToCleanse, COST_OF_CLEANSE);
		Close();
	}

	/// <summary>
	/// Hides all five panels and ends any hover before showing the requested one.
	/// </summary>
	void GoToObject(GameObject menu)
	{
		EndHover();
		menuObject.SetActive(false);
		slotsObject.SetActive(false);
		reviveObject.SetActive(false);
		blessingsObject.SetActive(false);
		cleanseObject.SetActive(false);

		menu.SetActive(true);
	}
}
