/*
 * A floating outfit menu that follows a chosen anchor and edits the character's gear through
 * CharacterGearHandler. AttachMenu opens it for a gear type, or closes it when the same anchor is
 * picked again. Style buttons step through that type's list from GearDatabase, colour buttons set
 * a material, and every change is saved locally. Style positions run from 0, meaning no gear, up
 * to the list length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorMenu : MonoBehaviour
{
	private void Start()
	{
		int num = 0;
		for (int i = 0; i < this.m_colorRoots.Length; i++)
		{
			for (int j = 0; j < this.m_colorRoots[i].childCount; j++)
			{
				Transform child = this.m_colorRoots[i].GetChild(j);
				// Copying the counter gives each listener its own index; two roots with 3 and 4
				// buttons give indices 0–2 and 3–6.
				int localIndex = num;
				child.GetComponent<Button>().onClick.AddListener(delegate()
				{
					this.ChangeCurrentColor(localIndex);
				});
				num++;
			}
		}
		this.Disable();
		this.LoadLocalGear();
	}

	private void Update()
	{
		// Unscaled time keeps the menu moving while game time is paused. The pull is capped at
		// length 5 and damped every frame.
		float num = Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.02f);
		if (this.target)
		{
			this.targetPos = this.target.position;
		}
		else
		{
			this.targetPos = this.idePos.position + Vector3.up * 3f;
		}
		Vector3 b = this.targetPos - base.transform.position;
		if (b.magnitude > 5f)
		{
			b = b.normalized * 5f;
		}
		this.velocity += b * num;
		this.velocity *= 0.75f;
		base.transform.position += this.velocity * num * 400f;
	}

	private void SetGearType(Gear.GearType gearType)
	{
		this.m_gearType = gearType;
		this.m_gearList = GearDatabase.Instance.GetGearList(gearType);
		this.m_currentGearIndex = this.m_gearHandler.GetGearIndex(gearType);
		// -1 means nothing of this type is worn, which maps to position 0.
		if (this.m_currentGearIndex == -1)
		{
			this.m_currentGearIndex = 0;
			return;
		}
		for (int i = 0; i < this.m_gearList.Count; i++)
		{
			if (this.m_gearList[i].m_index == this.m_currentGearIndex)
			{
				// The handler reports a database m_index, which becomes the list position plus
				// one. With entries of m_index 7 and 12 and item 12 worn, the position is 2.
				this.m_currentGearIndex = i + 1;
				return;
			}
		}
	}

	public void AttachMenu(Transform targetTransform, Gear.GearType gearType)
	{
		if (this.target == targetTransform)
		{
			this.Disable();
			return;
		}
		if (!this.enabled)
		{
			this.Enable();
		}
		this.target = targetTransform;
		this.SetGearType(gearType);
	}

	public void NextStyle()
	{
		this.m_currentGearIndex++;
		// With 3 entries, position 3 wraps to 0, which removes the gear.
		this.m_currentGearIndex %= this.m_gearList.Count + 1;
		this.AttachCurrentGear();
	}

	public void PreviousStyle()
	{
		this.m_currentGearIndex--;
		if (this.m_currentGearIndex < 0)
		{
			this.m_currentGearIndex = this.m_gearList.Count;
		}
		this.AttachCurrentGear();
	}

	private void AttachCurrentGear()
	{
		// Removing first leaves at most one item of this type attached.
		this.m_gearHandler.RemoveGear(this.m_gearType);
		if (this.m_currentGearIndex > 0)
		{
			this.m_gearHandler.AttachGear(this.m_gearList[this.m_currentGearIndex - 1].m_gear);
		}
		this.m_gearHandler.UpdateAttachedGear();
		this.SaveLocalGear();
	}

	private void ChangeCurrentColor(int colorIndex)
	{
		this.m_gearHandler.SetMaterialOnGear(this.m_gearType, colorIndex);
		this.m_gearHandler.UpdateAttachedGear();
		this.SaveLocalGear();
	}

	public void SetDefaultColor()
	{
		Gear gearInstance = this.m_gearHandler.GetGearInstance(this.m_gearType);
		if (gearInstance == null)
		{
			return;
		}
		gearInstance.SetDefaultMaterial();
		this.m_gearHandler.UpdateAttachedGear();
		this.SaveLocalGear();
	}

	public void RandomizeClothes()
	{
		this.SetGearType(Gear.GearType.HEAD);
		// Range excludes its upper bound, so this picks 1 to Count and never the empty slot.
		// m_gearType is left as FEET afterwards.
		this.m_currentGearIndex = UnityEngine.Random.Range(1, this.m_gearList.Count + 1);
		this.AttachCurrentGear();
		this.SetGearType(Gear.GearType.TORSO);
		this.m_currentGearIndex = UnityEngine.Random.Range(1, this.m_gearList.Count + 1);
		this.AttachCurrentGear();
		this.SetGearType(Gear.GearType.LEGS);
		this.m_currentGearIndex = UnityEngine.Random.Range(1, this.m_gearList.Count + 1);
		this.AttachCurrentGear();
		this.SetGearType(Gear.GearType.FEET);
		this.m_currentGearIndex = UnityEngine.Random.Range(1, this.m_gearList.Count + 1);
		this.AttachCurrentGear();
	}

	public void ClearGear()
	{
		this.m_gearHandler.RemoveAllGear();
		this.m_gearHandler.UpdateAttachedGear();
		this.SaveLocalGear();
		this.m_currentGearIndex = 0;
	}

	private void SaveLocalGear()
	{
		int[] allGearIndices = this.m_gearHandler.GetAllGearIndices();
		GearDatabase.Instance.SaveLocalGear(allGearIndices);
	}

	private void LoadLocalGear()
	{
		int[] gearIndices = GearDatabase.Instance.LoadLocalGear();
		this.m_gearHandler.AttachGear(gearIndices);
	}

	private void Disable()
	{
		// Clearing target sends the menu back toward its idle spot above idePos.
		this.enabled = false;
		this.target = null;
	}

	private void Enable()
	{
		this.enabled = true;
	}

	public Transform target;

	private Vector3 targetPos;

	private Vector3 velocity;

	public bool enabled;

	public Transform idePos;

	[SerializeField]
	private CharacterGearHandler m_gearHandler;

	[SerializeField]
	private Transform[] m_colorRoots;

	private Gear.GearType m_gearType;

	private List<GearDataEntry> m_gearList;

	private int m_currentGearIndex = -1;
}
