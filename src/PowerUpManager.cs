/*
 * Keeps a row of power-up slots, one per element of a FillBar, each with a TouchButton and a
 * PowerUpSlot on a child object. A pickup fills the first slot whose Icon is null. Pressing a slot
 * finds the first slot with that name, enables the PowerUp component of that type on this object,
 * empties the slot and greys every slot until the power-up's OnElapsed callback returns the state
 * to Idle. Only one power-up runs at a time, and Start must run before slots or SlotButtons are
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpManager : MonoBehaviour
{
	private const string SlotText = "PowerupSlot_";
	private const string EmptyText = "Empty";
	private const float SlotTouchSize = .7f;

	public GameObject HintPrefab;

	public enum PowerUpState { Idle, Active };
	public PowerUpState CurrentPowerupState = PowerUpState.Idle;

	[SerializeField]
	private FillBar powerupBar;

	public List<TouchButton> SlotButtons { get; private set; }
	public int SlotCount { get; private set; }
	public PowerUp CurrentActivePowerup { get; private set; }
	/// <summary>
	/// Full when no slot has a null Icon.
	/// </summary>
	public bool IsFull { get { return GetNextFreeSlot() == -1 ? true : false; } }

	private List<PowerUpSlot> slots;

	private void Start()
	{
		SlotCount = GetSlotCount();

		InitPowerupBar();
		InitSlots();
	}

	public void ActivatePowerup(GameObject senderButton)
	{
		// Looked up by the stored name, so if two slots hold the same power-up, the first one is
		// used.
		int slotId = GetPowerupSlot(senderButton.GetComponent<PowerUpSlot>().Name);
		if (slotId != -1)
		{
			UsePowerup(slotId);
		}
	}

	public void AddPowerUp(GameObject pickup)
	{
		int slot = GetNextFreeSlot();

		if (slot != -1)
		{
			PowerupPickup powerup = pickup.GetComponent<PowerupPickup>();
			StorePowerup(powerup, slot);
		}
		else
		{
			powerupBar.gameObject.animation.Play();
		}
	}

	public void StopCurrentPowerup()
	{
		if (CurrentActivePowerup != null)
		{
			CurrentActivePowerup.Stop();
		}
	}

	private void InitPowerupBar()
	{
		// Rebuilds the bar so Elements holds exactly SlotCount entries before InitSlots walks it.
		powerupBar.SetMaxElements(SlotCount);
	}

	private void InitSlots()
	{
		slots = new List<PowerUpSlot>();
		SlotButtons = new List<TouchButton>();

		foreach (SpriteRenderer powerup in powerupBar.Elements)
		{
			AddSlot(powerup.transform);
		}
	}

	private void AddSlot(Transform parent)
	{
		GameObject child = new GameObject(SlotText + slots.Count + 1);
		child.transform.parent = parent;
		child.layer = parent.gameObject.layer;
		child.transform.position = parent.position;
		child.transform.localScale = Vector3.one;

		TouchButton button = child.AddComponent<TouchButton>();
		// A 0.7-unit square; TouchButton centres it on the slot in its own Start.
		button.TouchArea.width = SlotTouchSize;
		button.TouchArea.height = SlotTouchSize;
		SlotButtons.Add(button);

		PowerUpSlot slot = child.AddComponent<PowerUpSlot>();
		slot.Name = EmptyText;
		slots.Add(slot);
	}

	private int GetSlotCount()
	{
		int slots = (int)UpgradeManager.GetUpgradeValue(UpgradeManager.UpgradeIds.PowerupSlot);
		if (GameDataManager.GameData.DevDealBought)
		{
			slots++;
		}
		return slots;
	}

	private void ToggleSlots()
	{
		foreach (PowerUpSlot slot in slots)
		{
			// Slots are grey while a power-up is active and white otherwise.
			slot.Color = CurrentPowerupState == PowerUpState.Active ? Color.grey : Color.white;
		}
	}

	private int GetNextFreeSlot()
	{
		for (int i = 0; i < SlotCount; i++)
		{
			if (slots[i].Icon == null)
			{
				return i;
			}
		}
		return -1;
	}

	private void StorePowerup(PowerupPickup powerup, int slot)
	{
		slots[slot].Name = powerup.Name;
		slots[slot].Icon = powerup.Icon;
	}

	private void UsePowerup(int slotId)
	{
		if (CurrentPowerupState == PowerUpState.Idle)
		{
			CurrentPowerupState = PowerUpState.Active;
		
			string powerupName = slots[slotId].Name;
		
			// Finds a component by type name, so each slot Name must match a PowerUp subclass
			// attached to this GameObject.
			CurrentActivePowerup = (PowerUp)gameObject.GetComponent(powerupName);
			CurrentActivePowerup.enabled = true;
			// Assigned rather than added, replacing whatever callback was set before.
			CurrentActivePowerup.OnElapsed = PowerupElapsed;
			
			// The slot is freed as soon as the power-up starts, not when it ends.
			slots[slotId].Icon = null;
			slots[slotId].Name = EmptyText;
			ToggleSlots();

			var hintInstance = PathologicalGames.PoolManager.Pools["All"].Spawn(HintPrefab.name, HintPrefab.transform.position, Quaternion.identity);
			hintInstance.GetComponent<PowerupHint>().SetPowerup(powerupName);

			EventBus.Push(EventBus.EventTypes.PowerupUsed, powerupName);
		}
	}

	private int GetPowerupSlot(string powerupName)
	{
		// An empty slot never matches, so pressing it does nothing.
		if (powerupName != EmptyText)
		{
			for (int i = 0; i < SlotCount; i++)
			{
				if (slots[i].Name == powerupName)
				{
					return i;
				}
			}
		}
		return -1;
	}

	private void PowerupElapsed()
	{
		CurrentActivePowerup = null;
		CurrentPowerupState = PowerUpState.Idle;
		
		ToggleSlots();
	}
}
