/*
 * Runs the inventory screen as a scene-wide singleton that turns drag-and-drop gestures into calls
 * on the local player's inventory, interaction, gear and curse handlers. A drag begins when a slot
 * or item widget calls one of the static BeginDrag overloads, which record exactly one source: a
 * backpack item index, a nearby world pickup, an equipped slot (optionally with an attachment
 * slot), or the throw slot. While the drag is live, target widgets report where the cursor is
 * through SelectDropSlot, and Update moves the drag image and lets the scroll wheel pick a stack
 * amount. On mouse release, StopDrag sends the drop to a per-target Drop method, clears all drag
 * state and reconciles blessings. Pickups from the ground in a network match are finished later:
 * the Drop method caches the intent, and OnPickupCallback completes it once the item index
 * arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Landfall.Network;

/// <summary>
/// Must be present once per scene; the static helpers below dereference instance without checking,
/// so they may only be called after Awake.
/// </summary>
public class InventoryUI : MonoBehaviour
{

	[SerializeField] private RectTransform m_inventoryContent;
	[SerializeField] private RectTransform m_nearbyContent;
	[SerializeField] private RectTransform m_inventoryRaycast;
	[SerializeField] private RectTransform m_nearbyRaycast;
	[SerializeField] private GameObject m_itemPrefab;
	[SerializeField] private GameObject m_angleBar;
	/// <summary>
	/// Optional; UpdateInventory refreshes its weapon UI only when Start found this component on
	/// the same object.
	/// </summary>
	Landfall.Network.GameUIHandler m_gameUI;
	[SerializeField] private UIThrowSlot m_throwSlot;
	/// <summary>
	/// Weapon slot widgets, filled by UpdateSlots; at least three entries are expected.
	/// </summary>
	public UIItemSlot[] m_slots;
	public GameObject m_dragging;
	public TextMeshProUGUI m_draggingAmout;
	public TextMeshProUGUI m_keyPrompt;
	public Camera m_camera;
	/// <summary>
	/// Backpack item index of the item being dragged, or -1 when the drag source is something else
	/// or no drag is active.
	/// </summary>
	private int m_draggingObject = -1;
	/// <summary>
	/// Item index currently in use; BeginDrag refuses to start a drag on this index, and -1 means
	/// nothing is in use.
	/// </summary>
	private int m_UsingItem = -1;

	InterfaceSoundHandler interfaceSoundHandler;
	public static InventoryUI instance;
	private RectTransform m_iventoryCanvas;
	private RectTransform m_dragCanvas;
	private RectTransform m_gameCanvas;
	private bool m_open;
	private bool m_isDragging;
	/// <summary>
	/// False right after a drag starts, while the drag image eases from the item toward the cursor;
	/// true once it has caught up and follows the cursor exactly.
	/// </summary>
	private bool m_imagedCatchedUp = false;
	/// <summary>
	/// Target under the cursor, written by SelectDropSlot during a drag and read once by StopDrag;
	/// None means the release lands nowhere and nothing is moved.
	/// </summary>
	[SerializeField] private DragDropSlot m_selectedDropSlot;
	private Vector2 m_dragImageStartPos;
	private Pickup m_draggingPickup;
	private Pickup.EquipSlots m_draggingEquipSlot;
	private Pickup.AttatchSlot m_draggingAttatchSlot;
	private bool m_draggingThrowable;
	/// <summary>
	/// Nearby pickups currently shown, in the same sorted order as m_groundUI, so the two lists
	/// match one to one after a rebuild.
	/// </summary>
	private List<Pickup> m_grondItems;
	private List<UIItem> m_groundUI;
	private UnityEngine.UI.Image m_draggingIcon;
	/// <summary>
	/// Stack size the drop will move, adjusted by the scroll wheel within 1..m_draggingMaxAmount.
	/// </summary>
	private int m_draggingAmount;
	/// <summary>
	/// Full stack available at drag start; a value of 1 turns off scroll adjustment.
	/// </summary>
	private int m_draggingMaxAmount;
	[SerializeField] private UIGearSlot m_armorSlot;
	[SerializeField] private UIGearSlot m_helmetSlot;
	[SerializeField] private UIBlessingSlot m_blessing01Slot;
	[SerializeField] private UIBlessingSlot m_blessing02Slot;
	[SerializeField] private UIBlessingSlot m_blessing03Slot;
	[SerializeField] private UIDualWieldButton m_dualWieldButton;

	/// <summary>
	/// These cached fields hold a ground pickup's intended destination between the PickUp request
	/// and OnPickupCallback, since the Drop methods clear their drag state before the callback
	/// runs.
	/// </summary>
	private int m_cachedDraggingAmount;
	private int m_cachedIndex;
	private Pickup.EquipSlots m_cachedEquipSlot;
	private cachedInventoryEquipEvent m_cachedEvent;

	public GameObject gameUIReal;

	[SerializeField] GameObject m_lockedOutScreen;

	TABGInput.PlayerActions m_PlayerActions;


	/// <summary>
	/// Clears the static reference only when it still points here, so destroying an old copy cannot
	/// unset a newer one.
	/// </summary>
	void OnDestroy () {
		if ( InventoryUI.instance == this )
			InventoryUI.instance = null;
	}

	void Awake () {
		InventoryUI.instance = this;
	}

	/// <summary>
	/// Relies on the hierarchy: child 0 is the inventory canvas, child 1 the drag canvas, and a
	/// child named GameUI holds the in-game HUD; the drag object needs a child named Icon.
	/// </summary>
	void Start () {
		this.interfaceSoundHandler = base.GetComponent<InterfaceSoundHandler> ();
		this.m_draggingIcon = this.m_dragging.transform.Find ("Icon").GetComponent<UnityEngine.UI.Image> ();
		this.m_grondItems = new List<Pickup> ();
		this.m_groundUI = new List<UIItem> ();
		this.m_iventoryCanvas = (RectTransform)transform.GetChild(0);
		this.m_dragCanvas = (RectTransform)transform.GetChild(1);
		this.m_gameCanvas = (RectTransform)transform.Find("GameUI");
		this.m_gameUI = this.GetComponent<Landfall.Network.GameUIHandler>();
		// Builds the backpack view if a local player already exists; otherwise RepaintInventory
		// returns without doing anything.
		InventoryUI.RepaintInventory ();
		this.SetContentSize(0, InventoryUI.InventoryType.Nearby);
		m_PlayerActions = TABGInput.PlayerActions.Instance;
	}

	/// <summary>
	/// Lets the item in use be dragged again.
	/// </summary>
	public static void StopUsingItem()
	{
		InventoryUI.instance.m_UsingItem = -1;
	}

	/// <summary>
	/// Marks an item index as in use so BeginDrag will reject dragging it.
	/// </summary>
	public static void StartUsingItem(int item)
	{
		InventoryUI.instance.m_UsingItem = item;
	}
	
	public int DraggingObject {
		get {
			return this.m_draggingObject;
		}
	}


	/// <summary>
	/// The sound helpers forward to the InterfaceSoundHandler found on this object in Start, so
	/// they must not be called before Start has run.
	/// </summary>
	public static void PlayWeaponEquipSound () {
		InventoryUI.instance.interfaceSoundHandler.PlayEquipWeaponSound ();
	}

	public static void PlayPickUpSound () {
		InventoryUI.instance.interfaceSoundHandler.PlayInventoryPickUpSound ();
	}

	public static void PlayPutDownSound () {
		InventoryUI.instance.interfaceSoundHandler.PlayInventoryPutDownSound ();
	}

	public static void PlayEquipWeapon () {
		InventoryUI.instance.interfaceSoundHandler.PlayEquipWeaponSound ();
	}

	/// <summary>
	/// The inventory drop sound serves as the cue for a rejected drop.
	/// </summary>
	public static void PlayErrorSound () {
		InventoryUI.instance.interfaceSoundHandler.PlayInventoryDropSound ();
	}
	
	public static void PlayEquipAttatchSound () {
		InventoryUI.instance.interfaceSoundHandler.PlayEquipAttachmentSound ();
	}

	public static void PlayEquipArmorSound () {
		InventoryUI.instance.interfaceSoundHandler.PlayEquipArmorSound ();
	}

	public static Pickup.EquipSlots IsDraggingEquipSlot {
		get {
			return InventoryUI.instance.m_draggingEquipSlot;
		}
	}

	public static bool IsDragging {
		get {
			return InventoryUI.instance.m_isDragging;
		}
	}
	
	public static int DraggingAmount {
		get {
			return InventoryUI.instance.m_draggingAmount;
		}
	}

	/// <summary>
	/// Shows or hides the whole gameUIReal object; bound to Ctrl+U in Update.
	/// </summary>
	public void ToggleUI()
    {
		this.gameUIReal.SetActive(!this.gameUIReal.activeSelf);
    }

	public void SetKeyPrompt (string msg) {
		this.m_keyPrompt.text = msg;
	}

	/// <summary>
	/// Runs every frame to handle the screen toggle, drag release, stack amount scrolling and drag
	/// image motion.
	/// </summary>
	void Update () {

		if ( Input.GetKeyDown(KeyCode.U) && Input.GetKey(KeyCode.LeftControl) )
		{
			ToggleUI();
		}

		// The inventory key is ignored while chat or the minimap has focus, so typing or map use
		// cannot open the screen.
		if ( this.m_PlayerActions.Inventory.WasPressed && !TABGChat.inChat && !MapHandler.isMiniMap ) {
			this.Toggle ();
		}
		// Releasing the left button anywhere ends the drag; the target comes from whatever
		// SelectDropSlot last recorded.
		if ( Input.GetMouseButtonUp(0) && this.m_isDragging) {
			this.StopDrag ();
		}
		if ( this.m_isDragging ) {
			float scrollWheel = Input.mouseScrollDelta.y;
			if ( this.m_draggingMaxAmount != 1 ) {
				// The scroll step is a tenth of the stack, rounded up; for a stack of 25 the step
				// is ceil(2.5) = 3, so one notch up from 10 gives 13, and the result is clamped to
				// 1..25.
				this.m_draggingAmount = Mathf.Clamp(this.m_draggingAmount += (int)Mathf.Floor(scrollWheel * (int)Mathf.Ceil(0.1f * (float)this.m_draggingMaxAmount)), 1, (int)this.m_draggingMaxAmount);
				this.m_draggingAmout.text = this.m_draggingAmount.ToString();
			}
			if ( this.m_imagedCatchedUp ) {
				this.m_dragging.transform.position = Input.mousePosition;
			} else {
				// Uses unscaled time so the image still moves when the game's time scale changes;
				// at 60 fps t is about 0.0167 × 25 ≈ 0.42, closing roughly 42% of the remaining
				// gap each frame.
				this.m_dragging.transform.position = Vector3.Lerp (this.m_dragging.transform.position, Input.mousePosition, Time.unscaledDeltaTime * 25f); 
				// Once the image is within 3 pixels of the cursor it snaps to the cursor and stops
				// easing.
				if ( Vector3.Distance(this.m_dragging.transform.position, Input.mousePosition) < 3f ) {
					this.m_imagedCatchedUp = true;
				}
			}
		}
	}

	/// <summary>
	/// Opens or closes the screen only when the requested state differs from the current one, and
	/// does nothing if no instance exists.
	/// </summary>
	public static void SetState(bool open)
	{
		if (!instance)
		{
			return;
		}
		if (InventoryUI.instance.m_open != open)
		{
			InventoryUI.instance.Toggle();
		}
	}

	/// <summary>
	/// Only works while the menu state is Gameplay, so other menus cannot open or close the
	/// inventory.
	/// </summary>
	private void Toggle()
	{
		if (MenuState.CurrentMenuState != MenuState.TABGMenuState.Main)
		{
			return;
		}

		if (Player.localPlayer.m_playerDeath.isDown && !m_open)
		{
			return;
		}
		
		// Opening shows the inventory and drag canvases and hides the angle bar and HUD canvas;
		// closing does the reverse.
		m_open = !m_open;
		this.m_iventoryCanvas.gameObject.SetActive (this.m_open);
		this.m_dragCanvas.gameObject.SetActive (this.m_open);
		this.m_angleBar.SetActive (!this.m_open);
		this.m_gameCanvas.gameObject.SetActive (!this.m_open);
		// Must be set before UpdateInventory, which rebuilds the backpack only while
		// Player.usingInterface is true.
		Player.usingInterface = this.m_open;
		if ( this.m_open ) {
			// The character preview camera and UI post-processing are turned on only while the
			// screen is open.
			UICharacterCamera.Instance.CameraOn ();
			Player.localPlayer.m_playerCamera.SetUIPost ();
		} else {
			UICharacterCamera.Instance.CameraOff ();
			Player.localPlayer.m_playerCamera.SetDefaultPost ();
		}
		this.UpdateInventory ();
		// Clearing the nearby view and its tracked list makes the next UpdateNearby treat every
		// pickup as new and rebuild the whole column.
		this.m_nearbyContent.Clear ();
		this.m_grondItems.Clear ();
	}

	public static void RepaintInventory () {
		if ( Player.localPlayer == null ) {
			return;
		}
		
		InventoryUI.instance.UpdateInventory ();
	}

	public static void RepaintNearby (List<Pickup> pickups) {
		InventoryUI.instance.UpdateNearby (pickups);
	}

	/// <summary>
	/// Entry point for backpack rows; starting a drag on the item index in use is refused and
	/// logged.
	/// </summary>
	public static void BeginDrag (int index, Vector2 imagePos) {
		if ( InventoryUI.instance.m_UsingItem == index )
		{
			Debug.LogError("Cant drag item: " + index + " Currently using!");
			return;
		}
		InventoryUI.instance.Drag (index, imagePos);
	}

	public static int IsDraggingObject()
	{
		return InventoryUI.instance.m_draggingObject;
	}

	/// <summary>
	/// Entry point for nearby-loot rows; the world pickup itself is the drag source.
	/// </summary>
	public static void BeginDrag (Pickup worldPickup, Vector2 imagePos) {
		InventoryUI.instance.Drag (worldPickup, imagePos);
	}

	/// <summary>
	/// Entry point for equipped slots; pass an attachment slot to drag an attachment off the weapon
	/// instead of the weapon itself.
	/// </summary>
	public static void BeginDrag (Pickup.EquipSlots equipable, Vector2 imagePos, Pickup.AttatchSlot attatchSlot = Pickup.AttatchSlot.None) {
		InventoryUI.instance.Drag (equipable, imagePos, attatchSlot);
	}

	/// <summary>
	/// Entry point for the throw slot.
	/// </summary>
	public static void BeginDrag (Vector2 imagePos) {
		InventoryUI.instance.Drag (true, imagePos);
	}

	/// <summary>
	/// Marks the drag as coming from the throw slot before the shared setup runs.
	/// </summary>
	public void Drag (bool draggingThrowable, Vector2 imagePos) {
		this.m_draggingThrowable = true;
		this.Drag (imagePos, Pickup.EquipSlots.None);
	}

	public void Drag (int index, Vector2 imagePos) {
		this.m_draggingObject = index;
		this.Drag (imagePos, Pickup.EquipSlots.None);
	}

	public void Drag (Pickup worldPickup, Vector2 imagePos) {
		this.m_draggingPickup = worldPickup;
		this.Drag (imagePos, Pickup.EquipSlots.None);
	}

	public void Drag (Pickup.EquipSlots equipable, Vector2 imagePos, Pickup.AttatchSlot attatchSlot = Pickup.AttatchSlot.None) {
		this.m_draggingAttatchSlot = attatchSlot;
		this.Drag (imagePos, equipable);
	}

	/// <summary>
	/// Shared drag setup: shows the drag image at the item, enables the two raycast areas that
	/// detect drops on the backpack or nearby column, then sets the icon and stack amount.
	/// </summary>
	private void Drag (Vector2 imagePos, Pickup.EquipSlots equipSlot = Pickup.EquipSlots.None) {
		PlayPickUpSound ();
		this.m_isDragging = true;
		this.m_dragImageStartPos = imagePos;
		this.m_imagedCatchedUp = false;
		this.m_dragging.transform.position = imagePos;
		this.m_dragging.SetActive (true);
		this.m_nearbyRaycast.gameObject.SetActive (true);
		this.m_inventoryRaycast.gameObject.SetActive (true);
		this.m_draggingEquipSlot = equipSlot;
		ItemDataEntry itemDataEntry = default(ItemDataEntry);
		// The source checks follow a fixed priority: throw slot, world pickup, backpack index,
		// whole equipped item, then attachment on an equipped item.
		if ( this.m_draggingThrowable ) {
			itemDataEntry = LootDatabase.Instance.GetDataEntry (Player.localPlayer.m_inventory.GetTypeInThrowSlot ());
			this.m_draggingIcon.sprite = itemDataEntry.icon;
		} else if ( this.m_draggingPickup != null ) {
			itemDataEntry = LootDatabase.Instance.GetDataEntry (this.m_draggingPickup.m_itemIndex);
			this.m_draggingIcon.sprite = itemDataEntry.icon;
		} else if ( this.m_draggingObject != -1 ) {
			itemDataEntry = LootDatabase.Instance.GetDataEntry (this.m_draggingObject);
			this.m_draggingIcon.sprite = itemDataEntry.icon;
		} else if ( equipSlot != Pickup.EquipSlots.None && this.m_draggingAttatchSlot == Pickup.AttatchSlot.None ) {
			itemDataEntry = LootDatabase.Instance.GetDataEntry (Player.localPlayer.m_inventory.GetEquipmentInSlot (equipSlot).m_itemIndex);
			this.m_draggingIcon.sprite = itemDataEntry.icon;
		} else if ( equipSlot != Pickup.EquipSlots.None && this.m_draggingAttatchSlot != Pickup.AttatchSlot.None ) {
			itemDataEntry = LootDatabase.Instance.GetDataEntry (Player.localPlayer.m_inventory.GetAttatchmentInSlot (equipSlot, this.m_draggingAttatchSlot).m_itemIndex);
			this.m_draggingIcon.sprite = itemDataEntry.icon;
		}
		// A stackable item starts with its whole stack and shows the counter: the throw slot
		// count, the total of that type in the backpack, or the pickup's quantity; non-stackable
		// items are fixed at 1 with the counter hidden.
		if ( itemDataEntry.pickup.stackable ) {
			this.m_draggingAmout.enabled = true;
			if ( this.m_draggingThrowable ) {
				this.m_draggingAmount = Player.localPlayer.m_inventory.GetCountInThrowSlot (Player.localPlayer.m_inventory.GetTypeInThrowSlot ());
			} else if ( this.m_draggingPickup == null ) {
				this.m_draggingAmount = Player.localPlayer.m_inventory.HowManyExistsInInventoryOfType (itemDataEntry.pickup.m_itemIndex);
			} else {
				this.m_draggingAmount = this.m_draggingPickup.m_quanitity;
			}
			this.m_draggingMaxAmount = this.m_draggingAmount;
			this.m_draggingAmout.text = this.m_draggingAmount.ToString ();
			return;
		}
		this.m_draggingAmout.enabled = false;
		this.m_draggingAmount = 1;
		this.m_draggingMaxAmount = 1;
	}

	/// <summary>
	/// Ends the drag, carries out the drop on the recorded target, then resets every drag source
	/// field so the next drag starts from a clean state.
	/// </summary>
	public void StopDrag () {
		this.m_draggingIcon.sprite = null;
		this.m_isDragging = false;
		this.m_dragging.SetActive (false);
		this.m_nearbyRaycast.gameObject.SetActive (false);
		this.m_inventoryRaycast.gameObject.SetActive (false);
		// Dropping a head slot item that carries a Pan component on a weapon slot removes the
		// helmet gear from the character model once the swap has taken the pan off the head slot.
		bool panLeavesHead = false;
		if ( this.m_draggingEquipSlot == Pickup.EquipSlots.HeadSlot && this.m_draggingAttatchSlot == Pickup.AttatchSlot.None && this.m_draggingPickup == null && (this.m_selectedDropSlot == DragDropSlot.Weapon01 || this.m_selectedDropSlot == DragDropSlot.Weapon02 || this.m_selectedDropSlot == DragDropSlot.Weapon03) ) {
			if (this.m_draggingObject == -1) {
				Pickup equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.HeadSlot);
				panLeavesHead = equipmentInSlot && equipmentInSlot.GetComponent<Pan>() != null;
			}
		}
		// Any cached ground-pickup intent from an earlier drop is discarded here, before the new
		// drop may record its own.
		this.m_cachedEvent = cachedInventoryEquipEvent.None;
		this.m_cachedEquipSlot = Pickup.EquipSlots.None;
		switch ( this.m_selectedDropSlot ) {
			case DragDropSlot.Inventory:
				this.DropInventory ();
				break;
			case DragDropSlot.Ground:
				this.DropGround ();
				break;
			case DragDropSlot.Weapon01:
				this.DropWeapon (Pickup.EquipSlots.WeaponSlot01);
				break;
			case DragDropSlot.Weapon02:
				this.DropWeapon (Pickup.EquipSlots.WeaponSlot02);
				break;
			case DragDropSlot.Weapon03:
				this.DropWeapon (Pickup.EquipSlots.WeaponSlot03);
				break;
			case DragDropSlot.Grenade:
				this.DropGrenade ();
				// After a drop on the throw slot, that slot becomes the current weapon.
				Player.localPlayer.m_weaponHandler.CurrentWeapon = (Pickup.EquipSlots.ThrowableSlot);
				break;
			case DragDropSlot.Helmet:
				this.DropHelmet ();
				break;
			case DragDropSlot.Armor:
				this.DropArmor ();
				break;
			case DragDropSlot.Blessing01:
				this.DropBlessing (Pickup.EquipSlots.BlessingSlot01);
				break;
			case DragDropSlot.Blessing02:
				this.DropBlessing (Pickup.EquipSlots.BlessingSlot02);
				break;
			case DragDropSlot.Blessing03:
				this.DropBlessing (Pickup.EquipSlots.BlessingSlot03);
				break;
			default:
				break;
		}

		if ( Player.localPlayer.m_weaponHandler.CurrentWeapon == Pickup.EquipSlots.ThrowableSlot ) {
			Player.localPlayer.m_weaponHandler.CurrentWeapon = Pickup.EquipSlots.ThrowableSlot;
		}
		if ( panLeavesHead && !Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.HeadSlot) ) {
			Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.HELMET);
			Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
			Debug.Log("lol!");
		}

		// These resets must follow the dispatch, because every Drop method reads the drag fields
		// to decide what to move.
		this.m_selectedDropSlot = DragDropSlot.None;
		this.m_draggingAttatchSlot = Pickup.AttatchSlot.None;
		this.m_draggingPickup = null;
		this.m_draggingObject = -1;
		this.m_draggingThrowable = false;
		// Runs after every drop so blessings added, moved or removed by the drop reach the
		// player's effects.
		InventoryUI.CheckForChangedBlessings();
	}

	/// <summary>
	/// Acts only when a blessing slot reports WasChanged; in a network match the server is asked to
	/// apply the change, otherwise the blessings are applied here.
	/// </summary>
	public static void CheckForChangedBlessings()
     {
		bool flag = InventoryUI.instance.m_blessing01Slot.WasChanged;
		bool flag2 = InventoryUI.instance.m_blessing02Slot.WasChanged;
		bool flag3 = InventoryUI.instance.m_blessing03Slot.WasChanged;
		if ( flag | flag2 | flag3 ) {
			if (PhotonServerConnector.IsNetworkMatch) {
				Player.localPlayer.GetComponent<Landfall.Network.NetworkPlayer>().ClientRequestChangeBlessings();
				return;
			}
			int index = 0;
			int index2 = 1;
			int index3 = 2;
			// Slot widgets 1 to 3 map to blessing indices 0 to 2 on the curse handler.
			CurseHandler component = Player.localPlayer.GetComponent<CurseHandler>();
			Curse blessing;
			Curse blessing2;
			Curse blessing3;
			component.GetBlessings(out blessing, out blessing2, out blessing3);
			if (flag)
			{
				// Null on either side compares as an empty name; for example, a slot holding a
				// blessing while index 0 has none compares that name with an empty string, so
				// nothing is cleared and the slot's blessing is applied.
				if ((InventoryUI.instance.m_blessing01Slot.BlessingInside == null ? string.Empty : InventoryUI.instance.m_blessing01Slot.BlessingInside.curseName) != (blessing == null ? string.Empty : blessing.curseName))
				{
					if (blessing != null)
					{
						component.ClearBlessing(index);
					}
					if (InventoryUI.instance.m_blessing01Slot.BlessingInside != null)
					{
						component.ApplyCurse(InventoryUI.instance.m_blessing01Slot.BlessingInside, true, false, index);
					}
				}
			}
			if (flag2)
			{
				if ((InventoryUI.instance.m_blessing02Slot.BlessingInside == null ? string.Empty : InventoryUI.instance.m_blessing02Slot.BlessingInside.curseName) != (blessing2 == null ? string.Empty : blessing2.curseName))
				{
					if (blessing2 != null)
					{
						component.ClearBlessing(index2);
					}
					if (InventoryUI.instance.m_blessing02Slot.BlessingInside != null)
					{
						component.ApplyCurse(InventoryUI.instance.m_blessing02Slot.BlessingInside, true, false, index2);
					}
				}
			}
			if (flag3)
			{
				if ((InventoryUI.instance.m_blessing03Slot.BlessingInside == null ? string.Empty : InventoryUI.instance.m_blessing03Slot.BlessingInside.curseName) != (blessing3 == null ? string.Empty : blessing3.curseName))
				{
					if (blessing3 != null)
					{
						component.ClearBlessing(index3);
					}
					if (InventoryUI.instance.m_blessing03Slot.BlessingInside != null)
					{
						component.ApplyCurse(InventoryUI.instance.m_blessing03Slot.BlessingInside, true, false, index3);
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a drop on a blessing slot from the ground, the backpack, an equipped slot or the
	/// throw slot; only items whose weaponType is Blessing are moved.
	/// </summary>
	private void DropBlessing (Pickup.EquipSlots slot) {
		int num = this.m_draggingObject;
		Pickup pickup = this.m_draggingPickup;
		// A ground pickup is first picked up into the target slot, and its row is greyed out at
		// once.
		if ( pickup != null ) {
			int index = this.m_draggingPickup.m_itemIndex;
			Player.localPlayer.m_interactionHandler.PickUp (this.m_draggingPickup, false, slot);
			SetItemRemoved (this.m_draggingPickup);
			this.m_cachedIndex = index;
			this.m_cachedEquipSlot = slot;
			this.m_cachedEvent = cachedInventoryEquipEvent.GroundToBlessing;
			// Outside a network match the pickup is finished at once; in a network match
			// OnPickupCallback finishes it with the index the server reports.
			if (!PhotonServerConnector.IsNetworkMatch) {
				this.GroundToBlessingSlot(this.m_cachedIndex);
			}
			PlayEquipAttatchSound ();
			return;
		} else if ( num == -1 ) {
			// For an equipped or throw slot source, the item index is read from the pickup in that
			// slot.
			if ( this.m_draggingEquipSlot != Pickup.EquipSlots.None ) {
				pickup = Player.localPlayer.m_inventory.GetEquipmentInSlot (this.m_draggingEquipSlot);
				if ( pickup != null ) {
					num = pickup.m_itemIndex;
				} else {
					Debug.LogError ("CANNOT FIND STUFF; PLX HELP!?");
				}
			} else if ( this.m_draggingThrowable ) {
				pickup = Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.ThrowableSlot);
				if ( pickup != null ) {
					num = pickup.m_itemIndex;
				} else {
					Debug.LogError ("CANNOT FIND STUFF; PLX HELP!?");
				}
			}
		} else {
			// A backpack source that is not a blessing is ignored, and any blessing already in the
			// target slot is removed before the new one goes in.
			pickup = Player.localPlayer.m_inventory.GetPickupFromIndex (num);
			if ( pickup.weaponType != Pickup.WeaponType.Blessing ) {
				return;
			}
			Debug.Log ("Dropping from inventory?");
			Player.localPlayer.m_inventory.RemoveBlessing (slot);
		}
		Debug.Log ("Dropping: " + num + " :  On Blessing: " + slot);
		pickup = Player.localPlayer.m_inventory.GetPickupFromIndex (num);
		if ( pickup.weaponType != Pickup.WeaponType.Blessing ) {
			return;
		}
		// The source slot goes along with the item; a throw slot drag maps to ThrowableSlot, while
		// a backpack drag keeps None.
		Pickup.EquipSlots equipSlot = this.m_draggingEquipSlot;
		if ( this.m_draggingThrowable ) {
			equipSlot = Pickup.EquipSlots.ThrowableSlot;
		}
		Player.localPlayer.m_inventory.PutBlessingInBlessingSlot (num, slot, equipSlot);
		InventoryUI.RepaintInventory ();
		CheckForChangedBlessings();
	}

	/// <summary>
	/// Only a throw slot drag equips armour here: the old armour is dropped to the ground, the
	/// throwable's gear is attached, and the throwable moves into the armour slot; every other
	/// source is handled as a drop on the backpack.
	/// </summary>
	private void DropArmor () {
		if ( this.m_draggingThrowable ) {
			Pickup equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.ArmorSlot);
			if ( equipmentInSlot ) {
				Debug.Log ("Removing old armor!");
				Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.ARMOR);
				Player.localPlayer.m_interactionHandler.Drop (equipmentInSlot.m_itemIndex, 1, true, Pickup.EquipSlots.ArmorSlot);
			}
			Pickup equipmentInSlot2 = Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.ThrowableSlot);
			Player.localPlayer.m_characterGearHandler.AttachGear (equipmentInSlot2.GetComponent<GearPickup> ().gear);
			Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
			Player.localPlayer.m_inventory.PutThrowableInWeaponSlot (Pickup.EquipSlots.ArmorSlot);
			InventoryUI.RepaintInventory ();
		}
		else {
			this.DropInventory ();
		}
	}

	/// <summary>
	/// An equipped item goes to the helmet slot only if it has a Pan component, replacing and
	/// dropping any current helmet; a throw slot item follows the same path as in DropArmor; other
	/// sources are handled as a drop on the backpack.
	/// </summary>
	private void DropHelmet () {
		if ( this.m_draggingEquipSlot != Pickup.EquipSlots.None && this.m_draggingAttatchSlot == Pickup.AttatchSlot.None ) {
			Debug.Log ("Dropping Helmet!1");
			if ( Player.localPlayer.m_inventory.GetEquipmentInSlot (this.m_draggingEquipSlot).GetComponent<Pan> () ) {
				Pickup equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.HeadSlot);
				if ( equipmentInSlot ) {
					Debug.Log ("Removing old armor!");
					Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.HELMET);
					Player.localPlayer.m_interactionHandler.Drop (equipmentInSlot.m_itemIndex, 1, true, Pickup.EquipSlots.HeadSlot);
				}
				// The pan is read from its source slot before PutWeaponInHelmetSlot moves it, and
				// its helmet gear is then attached to the character.
				equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot (this.m_draggingEquipSlot);
				Player.localPlayer.m_inventory.PutWeaponInHelmetSlot (this.m_draggingEquipSlot);
				Player.localPlayer.m_characterGearHandler.AttachGear (equipmentInSlot.GetComponent<Pan> ().helmet);
				Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
				Player.localPlayer.m_weaponHandler.CurrentWeapon = Player.localPlayer.m_weaponHandler.CurrentWeapon;
				InventoryUI.RepaintInventory ();
			}
			return;
		}
		if ( this.m_draggingThrowable ) {
			Pickup equipmentInSlot2 = Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.HeadSlot);
			if ( equipmentInSlot2 ) {
				Debug.Log ("Removing old armor!");
				Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.HELMET);
				Player.localPlayer.m_interactionHandler.Drop (equipmentInSlot2.m_itemIndex, 1, true, Pickup.EquipSlots.HeadSlot);
			}
			equipmentInSlot2 = Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.ThrowableSlot);
			Player.localPlayer.m_characterGearHandler.AttachGear (equipmentInSlot2.GetComponent<GearPickup> ().gear);
			Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
			Player.localPlayer.m_inventory.PutThrowableInWeaponSlot (Pickup.EquipSlots.HeadSlot);
			InventoryUI.RepaintInventory ();
		}
		else {
			this.DropInventory ();
		}
	}

	/// <summary>
	/// Moves an equipped item, a ground pickup or a backpack stack into the throw slot; a drop from
	/// any other source plays the error sound.
	/// </summary>
	private void DropGrenade () {
		if ( this.m_draggingEquipSlot != Pickup.EquipSlots.None && this.m_draggingAttatchSlot == Pickup.AttatchSlot.None ) {
			if ( Player.localPlayer.m_inventory.PutWeaponInThrowslot (this.m_draggingEquipSlot) ) {
				// A gun moved out of a weapon slot returns its loaded ammo to the backpack as its
				// ammo item, and its slot ammo is then set to 0 and fire mode to 3.
				if ( m_draggingEquipSlot == Pickup.EquipSlots.WeaponSlot01 || m_draggingEquipSlot == Pickup.EquipSlots.WeaponSlot02 || m_draggingEquipSlot == Pickup.EquipSlots.WeaponSlot03 ) {
					Pickup pickupFromIndex = Player.localPlayer.m_inventory.GetPickupFromIndex (Player.localPlayer.m_inventory.GetTypeInThrowSlot ());
					if ( pickupFromIndex.Gun ) {
						Player.localPlayer.m_inventory.AddItem (pickupFromIndex.Gun.m_ammoType.GetComponent<Pickup> ().m_itemIndex, Player.localPlayer.m_inventory.GetWeaponAmmo (this.m_draggingEquipSlot));
					}
					Player.localPlayer.m_inventory.SetWeaponAmmo (this.m_draggingEquipSlot, 0);
					Player.localPlayer.m_inventory.SetWeaponFireMode (this.m_draggingEquipSlot, 3);
				}
				if ( Player.localPlayer.m_weaponHandler.CurrentWeapon == this.m_draggingEquipSlot ) {
					Player.localPlayer.m_weaponHandler.CurrentWeapon = (Player.localPlayer.m_weaponHandler.CurrentWeapon);
				}
				// Moving armour or a helmet into the throw slot takes its gear off the character
				// model.
				if ( this.m_draggingEquipSlot == Pickup.EquipSlots.ArmorSlot ) {
					Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.ARMOR);
					Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
				} else if ( this.m_draggingEquipSlot == Pickup.EquipSlots.HeadSlot ) {
					Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.HELMET);
					Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
				}
				InventoryUI.RepaintInventory ();
			}
			return;
		} else if ( this.m_draggingPickup != null ) {
			Debug.Log ("Dragging pickup to throw slot? " + this.m_draggingPickup.itemName);
			int itemIndex = this.m_draggingPickup.m_itemIndex;
			// Only the scroll-selected amount is picked up; the amount is cached because the
			// network callback completes the move later.
			Player.localPlayer.m_interactionHandler.PickUp (this.m_draggingPickup, false, Pickup.EquipSlots.ThrowableSlot, m_draggingAmount );
			SetItemRemoved (this.m_draggingPickup);
			this.m_cachedDraggingAmount = this.m_draggingAmount;
			this.m_cachedIndex = itemIndex;
			this.m_cachedEvent = cachedInventoryEquipEvent.GroundToThrow;
			if (!PhotonServerConnector.IsNetworkMatch) {
				this.GroundToThrowSlotCallback(this.m_cachedIndex);
			}
			return;
		} else if ( this.m_draggingPickup == null && this.m_draggingObject != -1 ) {
			Player.localPlayer.m_inventory.PutObjectsInThrowSlot (this.m_draggingObject, this.m_draggingAmount);
			InventoryUI.RepaintInventory ();
			return;
		} else {
			InventoryUI.PlayErrorSound ();
		}
	}

	/// <summary>
	/// Handles a drop on the backpack: throw slot items return there, ground pickups are picked up,
	/// attachments are detached and blessings are removed from their slot.
	/// </summary>
	private void DropInventory () {
		if ( this.m_draggingThrowable ) {
			Player.localPlayer.m_inventory.RemoveObjectsInThrowSlot (Player.localPlayer.m_inventory.GetTypeInThrowSlot (), this.m_draggingAmount);
			InventoryUI.RepaintInventory ();
			PlayPutDownSound ();
		} else if ( this.m_draggingPickup != null ) {
			if (this.m_draggingPickup.equipSlots == Pickup.EquipSlots.ArmorSlot || this.m_draggingPickup.equipSlots == Pickup.EquipSlots.HeadSlot) {
				PlayEquipArmorSound();
			} else {
				PlayPutDownSound();
			}
			// The amount chosen with the scroll wheel limits how much of a ground stack is picked
			// up.
			Player.localPlayer.m_interactionHandler.PickUp (this.m_draggingPickup, false, Pickup.EquipSlots.None, this.m_draggingAmount);
			SetItemRemoved (this.m_draggingPickup);
		} else if ( this.m_draggingEquipSlot != Pickup.EquipSlots.None && this.m_draggingAttatchSlot != Pickup.AttatchSlot.None ) {
			Player.localPlayer.m_inventory.Detatch (this.m_draggingEquipSlot, this.m_draggingAttatchSlot);
			InventoryUI.RepaintInventory ();
			Player.localPlayer.m_weaponHandler.CurrentWeapon = Player.localPlayer.m_weaponHandler.CurrentWeapon;
			PlayPutDownSound ();
		} else if (this.m_draggingEquipSlot == Pickup.EquipSlots.BlessingSlot01 || this.m_draggingEquipSlot == Pickup.EquipSlots.BlessingSlot02 || this.m_draggingEquipSlot == Pickup.EquipSlots.BlessingSlot03) {
			Debug.Log("Dropping Blessing!");
			Player.localPlayer.m_inventory.RemoveBlessing (this.m_draggingEquipSlot);
			if (Player.localPlayer.m_inventory.GetEquipmentInSlot (this.m_draggingEquipSlot) == null)
			{
				Debug.Log ("Great No pickup is found in slot: " + this.m_draggingEquipSlot);
			}
			InventoryUI.RepaintInventory ();
			InventoryUI.PlayErrorSound ();
		} else {
			InventoryUI.PlayErrorSound ();
		}
	}

	/// <summary>
	/// Handles a drop on the nearby column, putting the dragged amount or item into the world; the
	/// put-down sound plays even when the drop is refused.
	/// </summary>
	private void DropGround () {
		InventoryUI.PlayPutDownSound ();
		if ( this.m_draggingThrowable ) {
			int typeInThrowSlot = Player.localPlayer.m_inventory.GetTypeInThrowSlot ();
			Player.localPlayer.m_inventory.RemoveObjectsInThrowSlot (typeInThrowSlot, this.m_draggingAmount);
			Player.localPlayer.m_interactionHandler.Drop (typeInThrowSlot, this.m_draggingAmount, true, Pickup.EquipSlots.None);
			InventoryUI.RepaintInventory ();
		} else if ( this.m_draggingPickup == null && this.m_draggingEquipSlot == Pickup.EquipSlots.None ) {
			Player.localPlayer.m_interactionHandler.Drop (this.m_draggingObject, this.m_draggingAmount, true, Pickup.EquipSlots.None);
		} else if ( this.m_draggingPickup == null && this.m_draggingEquipSlot != Pickup.EquipSlots.None && this.m_draggingAttatchSlot == Pickup.AttatchSlot.None ) {
			// An equipped item is dropped singly from its slot, and armour or helmet gear is also
			// removed from the character model.
			Player.localPlayer.m_interactionHandler.Drop (Player.localPlayer.m_inventory.GetEquipmentInSlot (this.m_draggingEquipSlot).m_itemIndex, 1, true, this.m_draggingEquipSlot);
			if ( this.m_draggingEquipSlot == Pickup.EquipSlots.ArmorSlot ) {
				Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.ARMOR);
				Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
			} else if ( this.m_draggingEquipSlot == Pickup.EquipSlots.HeadSlot ) {
				Player.localPlayer.m_characterGearHandler.RemoveGear (Gear.GearType.HELMET);
				Player.localPlayer.m_characterGearHandler.UpdateAttachedGear ();
			}
		} else if ( this.m_draggingEquipSlot != Pickup.EquipSlots.None && this.m_draggingAttatchSlot != Pickup.AttatchSlot.None ) {
			// An attachment is detached from its weapon and the detached pickup is dropped.
			Player.localPlayer.m_interactionHandler.Drop (Player.localPlayer.m_inventory.Detatch (this.m_draggingEquipSlot, this.m_draggingAttatchSlot).m_itemIndex, 1, true, Pickup.EquipSlots.None);
			InventoryUI.RepaintInventory ();
			Player.localPlayer.m_weaponHandler.CurrentWeapon = Player.localPlayer.m_weaponHandler.CurrentWeapon;
		} else {
			InventoryUI.PlayErrorSound ();
		}
	}

	/// <summary>
	/// Handles a drop on a weapon slot; the checks run in order, so swapping equipped items takes
	/// priority over every other source.
	/// </summary>
	private void DropWeapon (Pickup.EquipSlots equipSlot) {
		Debug.Log ("drop weapon into: " + equipSlot);
		// Dropping an equipped item on another slot swaps the two slots; dropping it on its own
		// slot falls through to the later checks.
		if ( this.m_draggingEquipSlot != Pickup.EquipSlots.None && this.m_draggingEquipSlot != equipSlot && this.m_draggingAttatchSlot == Pickup.AttatchSlot.None ) {
			Player.localPlayer.m_interactionHandler.Swap (equipSlot, this.m_draggingEquipSlot);
			PlayWeaponEquipSound ();
			PlayEquipWeapon ();
		} else if ( this.m_draggingPickup != null ) {
			Debug.Log ("DROP Dragging pickup: " + this.m_draggingPickup.itemName);
			int itemIndex = this.m_draggingPickup.m_itemIndex;
			Player.localPlayer.m_interactionHandler.PickUp (this.m_draggingPickup, false, equipSlot);
			SetItemRemoved (this.m_draggingPickup);
			this.m_cachedIndex = itemIndex;
			this.m_cachedEquipSlot = equipSlot;
			this.m_cachedEvent = cachedInventoryEquipEvent.GroundToAttatch;
			if (!PhotonServerConnector.IsNetworkMatch) {
				this.GroundToAttatchSlot(this.m_cachedIndex);
			}
			PlayEquipAttatchSound();
		} else if ( this.m_draggingObject != -1 ) {
			if ( Player.localPlayer.m_inventory.GetPickupFromIndex (this.m_draggingObject).attatchSlot != Pickup.AttatchSlot.None ) {
				Player.localPlayer.m_inventory.Attatch (this.m_draggingObject, equipSlot);
				InventoryUI.RepaintInventory ();
			}
			PlayEquipAttatchSound ();
		} else if ( this.m_draggingEquipSlot != Pickup.EquipSlots.None && this.m_draggingEquipSlot != equipSlot && this.m_draggingAttatchSlot != Pickup.AttatchSlot.None ) {
			if ( Player.localPlayer.m_inventory.SwapAttatchments (equipSlot, this.m_draggingEquipSlot, this.m_draggingAttatchSlot) ) {
				InventoryUI.RepaintInventory ();
				Player.localPlayer.m_weaponHandler.CurrentWeapon = Player.localPlayer.m_weaponHandler.CurrentWeapon;
			}
			return;
		} else if ( this.m_draggingThrowable ) {
			if (Player.localPlayer.m_inventory.GetEquipmentInSlot(equipSlot))
			{
				return;
			}
			Player.localPlayer.m_inventory.PutThrowableInWeaponSlot (equipSlot);
			Player.localPlayer.m_weaponHandler.CurrentWeapon = Player.localPlayer.m_weaponHandler.CurrentWeapon;
			Player.localPlayer.m_inventory.SetWeaponFireMode (equipSlot, 0);
			Player.localPlayer.m_weaponHandler.SetWeaponFireModes ();
			InventoryUI.RepaintInventory ();
		} else {
			InventoryUI.PlayErrorSound ();
		}
	}

	/// <summary>
	/// Ignored when no drag is active, so hovering over a target without dragging leaves no target
	/// recorded.
	/// </summary>
	public static void SelectDropSlot (DragDropSlot slot) {
		if ( !IsDragging ) {
			return;
		}
		InventoryUI.instance.m_selectedDropSlot = slot;
	}

	/// <summary>
	/// Keeps the nearby column in step with the pickups in range, rebuilding all rows only when the
	/// set changes.
	/// </summary>
	public void UpdateNearby (List<Pickup> nearby) {

		// If any shown pickup has left range, everything is cleared; the list is then empty, so
		// the loop ends and every pickup in range counts as new below.
		for ( int i = 0; i < this.m_grondItems.Count; i++ )
		{
			if (!nearby.Contains(this.m_grondItems[i]))
            {
				this.m_groundUI.Clear();
				this.m_nearbyContent.Clear();
				this.m_grondItems.Clear();
			}
		}

		bool flag = false;
		for ( int i = 0; i < nearby.Count; i++ ) {
			if ( !this.m_grondItems.Contains (nearby [i]) ) {
				flag = true;
				this.m_grondItems.Add (nearby [i]);
			}
		}
		if ( flag ) {
			this.m_groundUI.Clear();
			this.m_nearbyContent.Clear ();
			// Sorted by weaponType × 1000 + item index; for example, type 2 index 15 gives key
			// 2015 and sorts before type 3 index 1, which gives key 3001.
			this.m_grondItems.Sort ((Pickup p1, Pickup p2) => {
				return (((int)p1.weaponType) * 1000 + p1.m_itemIndex).CompareTo (((int)p2.weaponType) * 1000 + p2.m_itemIndex);
			});
			for ( int i = 0; i < this.m_grondItems.Count; i++ ) {
				this.m_groundUI.Add(this.AddItem (InventoryUI.InventoryType.Nearby, this.m_grondItems [i].m_itemIndex, this.m_grondItems [i]));
			}
		}
		// Runs on every call, so the content height follows the tracked count even when no rows
		// were rebuilt.
		SetContentSize(this.m_grondItems.Count, InventoryUI.InventoryType.Nearby);
	}

	/// <summary>
	/// Rebuilds the backpack rows and refreshes every slot widget, but only while the interface is
	/// open; the HUD weapon display is refreshed either way.
	/// </summary>
	public void UpdateInventory () {
		if ( Player.usingInterface ) {
			this.m_inventoryContent.Clear ();
			List<Item> list = Player.localPlayer.m_inventory.ItemCountList (false);
			// Backpack rows are grouped by the weaponType of each item's pickup.
			list.Sort ((Item i1, Item i2) => {
				return Player.localPlayer.m_inventory.GetPickupFromIndex (i1.m_index).weaponType.CompareTo (Player.localPlayer.m_inventory.GetPickupFromIndex (i2.m_index).weaponType);
			});
			for ( int i = 0; i < list.Count; i++ ) {
				this.AddItem (InventoryUI.InventoryType.Backpack, list [i].m_index);
			}
			Player.localPlayer.m_inventory.GetAllEquipedSlots ();
			this.UpdateSlots ();
			this.SetContentSize (list.Count, InventoryUI.InventoryType.Backpack);
			if ( this.m_throwSlot ) {
				this.m_throwSlot.Setup (Player.localPlayer.m_inventory.GetTypeInThrowSlot ());
			}
			this.m_armorSlot.Setup (Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.ArmorSlot));
			this.m_helmetSlot.Setup (Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.HeadSlot));
			this.m_blessing01Slot.Setup (Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.BlessingSlot01));
			this.m_blessing02Slot.Setup (Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.BlessingSlot02));
			this.m_blessing03Slot.Setup (Player.localPlayer.m_inventory.GetEquipmentInSlot (Pickup.EquipSlots.BlessingSlot03));
			this.m_dualWieldButton.UpdateColors ();
		}
		m_gameUI?.UpdateWeaponUI ();
	}

	/// <summary>
	/// Skips the first EquipSlots value and passes the next three to m_slots[0], m_slots[1] and
	/// m_slots[2]; the loop breaks on the fifth value, when num reaches 3.
	/// </summary>
	public void UpdateSlots () {
		int num = -1;
		foreach ( Pickup.EquipSlots i in Enum.GetValues( typeof(Pickup.EquipSlots) )) {
			if ( num == -1 ) {
				num++;
			} else {
				if ( num > 2 ) {
					break;
				}
				m_slots[num].Setup (i);
				num++;
			}
		}
	}

	/// <summary>
	/// Backpack rows are built from an item index, nearby rows from the world pickup.
	/// </summary>
	private UIItem AddItem (InventoryUI.InventoryType type, int index, Pickup p = null) {
		UIItem uiitem = null;
		if ( type == InventoryUI.InventoryType.Backpack ) {
			uiitem = Instantiate (this.m_itemPrefab, this.m_inventoryContent).GetComponent<UIItem>();
			uiitem.Setup (index);
		} else {
			uiitem = Instantiate (this.m_itemPrefab, this.m_nearbyContent).GetComponent<UIItem>();
			uiitem.Setup (p);
		}
		return uiitem;
	}

	/// <summary>
	/// Marks the matching nearby row as removed so the picked-up item looks taken before the list
	/// is rebuilt.
	/// </summary>
	private void SetItemRemoved (Pickup p) {
		for ( int i = 0; i < this.m_groundUI.Count; i++ ) {
			if ( this.m_groundUI [i].worldPickup == p ) {
				this.m_groundUI [i].SetRemoved ();
			}
		}
	}

	/// <summary>
	/// Each row takes 53.5 units plus 5 of spacing, plus 3.5 overall; for 4 items this gives 4 ×
	/// 53.5 + 20 + 3.5 = 237.5.
	/// </summary>
	private void SetContentSize (int count, InventoryUI.InventoryType type) {
		if ( InventoryUI.InventoryType.Backpack == type ) {
			this.m_inventoryContent.sizeDelta = new Vector3 (this.m_inventoryContent.sizeDelta.x, (float)count * 53.5f + 5f * (float)count + 3.5f);
			return;
		}
		this.m_nearbyContent.sizeDelta = new Vector3 (this.m_inventoryContent.sizeDelta.x, (float)count * 53.5f + 5f * (float)count + 3.5f);
	}

	/// <summary>
	/// Resets the cached amount, index and slot once a pickup callback has been handled.
	/// </summary>
	public void AfterOnPickupCallback () {
		this.m_cachedDraggingAmount = -1;
		this.m_cachedIndex = -1;
		this.m_cachedEquipSlot = Pickup.EquipSlots.None;
	}

	/// <summary>
	/// Called with the item index once a network pickup completes; it finishes the move recorded by
	/// the last ground-pickup drop.
	/// </summary>
	public void OnPickupCallback (int itemIndex) {
		switch ( this.m_cachedEvent ) {
			case cachedInventoryEquipEvent.GroundToThrow:
				this.GroundToThrowSlotCallback (itemIndex);
				break;
			case cachedInventoryEquipEvent.GroundToAttatch:
				this.GroundToAttatchSlot (itemIndex);
				break;
			case cachedInventoryEquipEvent.GroundToBlessing:
				this.GroundToBlessingSlot (itemIndex);
				break;
			default:
				break;
		}
		this.AfterOnPickupCallback ();
	}

	/// <summary>
	/// Moves the cached amount of the picked-up item into the throw slot and makes the throw slot
	/// the current weapon.
	/// </summary>
	public void GroundToThrowSlotCallback (int itemIndex) {
		Player.localPlayer.m_inventory.PutObjectsInThrowSlot (itemIndex, this.m_cachedDraggingAmount);
		InventoryUI.RepaintInventory ();
		Player.localPlayer.m_weaponHandler.CurrentWeapon = Pickup.EquipSlots.ThrowableSlot;
	}

	/// <summary>
	/// Treats the picked-up item as a backpack drag so DropBlessing can move it from the backpack
	/// into the cached blessing slot.
	/// </summary>
	public void GroundToBlessingSlot (int itemIndex) {
		this.m_draggingObject = itemIndex;
		this.m_draggingPickup = null;
		this.DropBlessing (this.m_cachedEquipSlot);
		this.m_draggingObject = -1;
	}

	/// <summary>
	/// Attaches the picked-up item to the cached weapon slot only if it is an attachment; otherwise
	/// it stays in the backpack.
	/// </summary>
	public void GroundToAttatchSlot (int itemIndex) {
		if ( Player.localPlayer.m_inventory.GetPickupFromIndex (itemIndex).attatchSlot != Pickup.AttatchSlot.None ) {
			Player.localPlayer.m_inventory.Attatch (itemIndex, this.m_cachedEquipSlot);
		}
		InventoryUI.RepaintInventory ();
	}

	/// <summary>
	/// The static IS_ACTIVE flag lets only one lockout screen exist; a second request refreshes the
	/// existing screen instead of creating another.
	/// </summary>
	public void PlayLockoutScreen(UILockedOutScreen.LockedDoorMode mode, float delay = 0)
	{
		if (UILockedOutScreen.IS_ACTIVE)
		{
			UILockedOutScreen clone = FindObjectOfType<UILockedOutScreen>();
			if (clone)
			{
				clone.UpdateBools();
			}
			return;
		}

		UILockedOutScreen.IS_ACTIVE = true;
		UILockedOutScreen lockOut = Instantiate(m_lockedOutScreen).GetComponent<UILockedOutScreen>();
		lockOut.Play(mode, delay);
	}


	/// <summary>
	/// Drop targets reported by slot widgets; None means the cursor is over no target.
	/// </summary>
	public enum DragDropSlot {
		None,
		Inventory,
		Ground,
		Weapon01,
		Weapon02,
		Weapon03,
		Grenade,
		Armor,
		Helmet,
		Blessing01,
		Blessing02,
		Blessing03
	}

	private enum InventoryType {
		Nearby,
		Backpack
	}

	/// <summary>
	/// Records which ground-pickup move OnPickupCallback must finish.
	/// </summary>
	public enum cachedInventoryEquipEvent {
		None,
		GroundToThrow,
		GroundToAttatch,
		GroundToBlessing
	}
}
