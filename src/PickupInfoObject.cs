/*
 * Drives the floating pickup tooltip for the controlling player. InteractionHandler callbacks fill
 * it with the hovered item's icon, ammo line, blessing stats or review text, star rating and name,
 * and clear the hover when nothing is pickable. Each LateUpdate, a world anchor chases the last
 * hovered pickup with smoothed velocity and is projected to the screen. Meanwhile the main panel
 * springs between a hover height and a rest height. After hover ends, the anchor keeps following
 * the last pickup while the curve animation plays out.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PickupInfoObject : MonoBehaviour
{
	private void Start()
	{
		this.stats = base.GetComponentInChildren<BlessingStatsHover>();
		this.currentHeight = 300f;
		this.targetHeight = this.currentHeight;
		this.player = this.interaction.GetComponent<Player>();
		// An instance for a player without control destroys itself before subscribing, so only the
		// controlling player's tooltip gets callbacks.
		if (!this.player.m_hasControl)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// The element moved on screen is the first child's first child.
		this.target = base.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();
		this.interaction.canPickUpAction += new Action<Pickup>(this.CanPickup);
		this.interaction.canNotPickUpAction += new Action(this.CanNotPickup);
		this.curve = base.GetComponentInChildren<CurveAnimation>();
		// Starts in the not-hovering state, playing out the curve animation.
		this.CanNotPickup();
	}

	private void LateUpdate()
	{
		if (this.lastHoveredPickup)
		{
			// Velocity eases toward five times the remaining gap, so the anchor trails the pickup
			// smoothly instead of snapping to it.
			this.vel = Vector3.Lerp(this.vel, (this.lastHoveredPickup.transform.position - this.worldPos) * 5f, Time.deltaTime * 20f);
			this.worldPos += this.vel * Time.deltaTime;
		}
		this.SetPos();
		// The panel sits at 85 while hovering and 300 otherwise. 300 matches the start value, so
		// the panel begins at rest.
		this.targetHeight = ((this.currentHoveredPickup != null) ? 85 : 300);
		// heightVel is moved through FRILerp toward spring times the remaining gap, then
		// integrated into currentHeight.
		this.heightVel = FRILerp.Lerp(this.heightVel, (this.targetHeight - this.currentHeight) * this.spring, this.drag, true);
		this.currentHeight += this.heightVel * Time.deltaTime;
		this.mainPanel.localPosition = new Vector3(this.mainPanel.localPosition.x, this.currentHeight, this.mainPanel.localPosition.z);
	}

	private void CanPickup(Pickup pickup)
	{
		// On the first hover after none, the in-animation plays and the anchor snaps to the
		// pickup, so it does not slide from its old spot.
		if (this.currentHoveredPickup == null)
		{
			this.curve.PlayIn();
			this.worldPos = pickup.transform.position;
		}
		this.currentHoveredPickup = pickup;
		BlessingPickup component = this.currentHoveredPickup.GetComponent<BlessingPickup>();
		// Blessing pickups show their stats panel in place of the review text.
		if (component)
		{
			this.reviewText.gameObject.SetActive(false);
			this.stats.gameObject.SetActive(true);
			this.stats.ShowStats(component.currentBlessing);
		}
		else
		{
			this.stats.gameObject.SetActive(false);
			this.reviewText.gameObject.SetActive(true);
		}
		// Items with a weapon icon use that icon at full scale, plus an ammo line when their Gun
		// names an ammo type. Other items use the plain icon squeezed to 0.02 on x, with no ammo
		// line.
		if (LootDatabase.Instance.GetDataEntry(this.currentHoveredPickup.m_itemIndex).weaponIcon != null)
		{
			this.itemIcon.sprite = LootDatabase.Instance.GetDataEntry(this.currentHoveredPickup.m_itemIndex).weaponIcon;
			this.itemIcon.transform.localScale = new Vector3(0.045f, 0.045f, 0.045f);
			Sprite ammoIndex = null;
			string text = "";
			Gun component2 = this.currentHoveredPickup.GetComponent<Gun>();
			if (component2)
			{
				GameObject mAmmoType = component2.m_ammoType;
				if (mAmmoType)
				{
					Pickup component3 = mAmmoType.GetComponent<Pickup>();
					ammoIndex = LootDatabase.Instance.GetDataEntry(component3.m_itemIndex).icon;
					// The ammo label is USES followed by the ammo pickup's name in upper case.
					text = "USES " + component3.itemName.ToUpper();
				}
			}
			if (ammoIndex)
			{
				this.ammoText.text = text;
				this.ammoIcon.sprite = ammoIndex;
				this.ammoIcon.enabled = true;
			}
			else
			{
				this.ammoIcon.enabled = false;
				this.ammoText.text = "";
			}
		}
		else
		{
			this.itemIcon.sprite = LootDatabase.Instance.GetDataEntry(this.currentHoveredPickup.m_itemIndex).icon;
			this.itemIcon.transform.localScale = new Vector3(0.02f, 0.045f, 0.045f);
			this.ammoText.text = "";
			this.ammoIcon.enabled = false;
		}
		// The score defaults to 3 when the database entry has no review.
		float num = 3f;
		if (LootDatabase.Instance.GetDataEntry(this.currentHoveredPickup.m_itemIndex).review != null)
		{
			num = LootDatabase.Instance.GetDataEntry(this.currentHoveredPickup.m_itemIndex).review.score;
		}
		// Stars below the rounded-up score are lit. The last lit star shows its child marker when
		// the score falls more than 0.25 short of it. Example: 3.6 lights 4 stars and marks the
		// fourth (0.4 short), while 3.8 lights 4 with no marker.
		int num2 = Mathf.CeilToInt(num);
		for (int i = 0; i < this.starParent.childCount; i++)
		{
			this.starParent.GetChild(i).GetChild(0).gameObject.SetActive(false);
			this.starParent.GetChild(i).GetComponent<Image>().color = ((i < num2) ? this.starOn : this.starOff);
			if (i == num2 - 1 && num2 - num > 0.25f)
			{
				this.starParent.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}
		this.lastStar = num2;
		this.nameText.text = pickup.itemName;
		this.lastHoveredPickup = pickup;
		// Positions immediately so the tooltip is placed in this same frame.
		this.SetPos();
	}

	private void SetPos()
	{
		Vector3 vector = this.worldPos;
		// wp offsets the anchor in world space, upward and along the camera's right. lp is then
		// added in screen pixels after projection.
		vector += Vector3.up * this.wp.y + this.player.m_playerCamera.transform.right * this.wp.x;
		Vector3 vector2 = this.player.m_playerCamera.GetComponent<Camera>().WorldToScreenPoint(vector);
		vector2 += new Vector3(this.lp.x, this.lp.y, 0f);
		this.target.position = vector2;
	}

	private void CanNotPickup()
	{
		// PlayOut runs only when the animation is not already out.
		if (this.curve.currentState != CurveAnimationUse.Out)
		{
			this.curve.PlayOut();
		}
		this.currentHoveredPickup = null;
	}

	public float heightVel;

	public Color starOff;

	public Color starOn;

	public Transform starParent;

	public RectTransform mainPanel;

	public TextMeshProUGUI nameText;

	public TextMeshProUGUI reviewText;

	public TextMeshProUGUI ammoText;

	public TextMeshProUGUI reviewerTest;

	public Image ammoIcon;

	public Image itemIcon;

	public InteractionHandler interaction;

	public Vector2 wp;

	public Vector2 lp;

	private float currentHeight;

	private float targetHeight;

	private Player player;

	private float drag = 15f;

	private float spring = 15f;

	private RectTransform target;

	private CurveAnimation curve;

	private Pickup currentHoveredPickup;

	private Pickup lastHoveredPickup;

	private Pickup currentDisplayedPickup;

	private int lastStar = -1;

	private BlessingStatsHover stats;

	private Vector3 worldPos;

	private Vector3 vel;
}
