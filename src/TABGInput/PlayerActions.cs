/*
 * Defines the on-foot input set on top of InControl. Instance builds one shared set on first use:
 * it adds the default bindings, then replaces them with any bindings saved in PlayerPrefs.
 * SaveBindings writes the current bindings back under the same key. InputType turns the Any
 * setting into Keyboard or Controller, based on the device used last. The HaxAction fields mirror
 * the bound actions by name but only hold booleans; nothing here writes to them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using InControl;

namespace TABGInput
{
	public class PlayerActions : PlayerActionSet
	{
		/// <summary>
		/// Shared instance used by Instance; it stays null until Instance is first read.
		/// </summary>
		private static PlayerActions _instance;

		/// <summary>
		/// Device-bound InControl actions. The constructor creates them and
		/// CreateWithDefaultBindings gives them their bindings.
		/// </summary>
		public PlayerAction m_Fire;
		public PlayerAction m_AimDownSight;
		public PlayerAction m_NextFiringMode;
		public PlayerAction m_Sprint;
		public PlayerAction m_Jump;
		public PlayerAction m_Crouch;
		public PlayerAction m_Prone;
		public PlayerAction m_Gangsta;
		public PlayerAction m_Interact;
		public PlayerAction m_Reload;
		public PlayerAction m_Holster;
		public PlayerAction m_OpenMap;
		public PlayerAction m_PlaceMarker;
		public PlayerAction m_PrimarySlot;
		public PlayerAction m_SecondarySlot;
		public PlayerAction m_ThirdSlot;
		public PlayerAction m_GrenadeSlot;
		public PlayerAction m_ToggleDualWield;
		public PlayerAction m_Inventory;

		/// <summary>
		/// Plain flag holders paired by name with the m_ actions above. The constructor creates
		/// them and nothing in this class sets their flags, so they stay false unless outside code
		/// writes them.
		/// </summary>
		public HaxAction Fire;
		public HaxAction AimDownSight;
		public HaxAction NextFiringMode;
		public HaxAction Sprint;
		public HaxAction Jump;
		public HaxAction Crouch;
		public HaxAction Prone;
		public HaxAction Gangsta;
		public HaxAction Interact;
		public HaxAction Reload;
		public HaxAction Holster;
		public HaxAction OpenMap;
		public HaxAction PlaceMarker;
		public HaxAction PrimarySlot;
		public HaxAction SecondarySlot;
		public HaxAction ThirdSlot;
		public HaxAction GrenadeSlot;
		public HaxAction ToggleDualWield;
		public HaxAction Inventory;

		/// <summary>
		/// The four directional actions feed the Move and Aim two-axis actions built in the
		/// constructor.
		/// </summary>
		public PlayerAction MoveLeft;
		public PlayerAction MoveRight;
		public PlayerAction MoveUp;
		public PlayerAction MoveDown;
		public PlayerTwoAxisAction Move;
		public PlayerAction AimLeft;
		public PlayerAction AimRight;
		public PlayerAction AimUp;
		public PlayerAction AimDown;
		public PlayerTwoAxisAction Aim;

		/// <summary>
		/// Only CreateWithDefaultBindings assigns this, setting it to Any so that InputType follows
		/// the last device used.
		/// </summary>
		private InputType mInputType;

		/// <summary>
		/// Builds a readable list of an action's keyboard and mouse bindings, skipping controller
		/// bindings. For example, with the defaults m_Crouch has Action2, C and LeftControl, so the
		/// result names only the two keys, joined by " or ". The result is an empty string when the
		/// action has no key or mouse binding.
		/// </summary>
		public static string GetCurrentBinds(PlayerAction action)
		{
			ReadOnlyCollection<BindingSource> bindings = action.Bindings;
			List<BindingSource> list = new List<BindingSource>();
			// The filtered list is built first so the join loop knows the final count and can
			// place separators only between entries.
			for (int i = 0; i < bindings.Count; i++)
			{
				if (bindings[i].BindingSourceType == BindingSourceType.KeyBindingSource ||
				    bindings[i].BindingSourceType == BindingSourceType.MouseBindingSource)
				{
					list.Add(bindings[i]);
				}
			}

			string text = string.Empty;

			for (int j = 0; j < list.Count; j++)
			{
				text += list[j].Name;
				// Adds no separator after the last entry, so one binding gives just its name.
				if (j < list.Count - 1) text += " or ";
			}

			return text;
		}

		/// <summary>
		/// Defaults are created before LoadBindings because Load fills actions that must already
		/// exist. If nothing is saved, the defaults stay.
		/// </summary>
		public static PlayerActions Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = CreateWithDefaultBindings();
					_instance.LoadBindings();
				}

				return _instance;
			}
		}

		/// <summary>
		/// When set to Any, the getter maps the last input source: None, keyboard and mouse give
		/// Keyboard, and known or unknown devices give Controller. Any other source, or any stored
		/// value other than Any, returns the stored value unchanged.
		/// </summary>
		public InputType InputType
		{
			get
			{
				if (mInputType == InputType.Any)
				{
					switch (LastInputType)
					{
						case BindingSourceType.None:
							return InputType.Keyboard;
						case BindingSourceType.DeviceBindingSource:
							return InputType.Controller;
						case BindingSourceType.KeyBindingSource:
						case BindingSourceType.MouseBindingSource:
							return InputType.Keyboard;
						case BindingSourceType.UnknownDeviceBindingSource:
							return InputType.Controller;
					}
				}

				return mInputType;
			}
		}

		/// <summary>
		/// Only creates the actions; no bindings are added here. The two-axis actions take the
		/// negative X, positive X, negative Y and positive Y actions in that order, so MoveUp and
		/// AimUp drive positive Y.
		/// </summary>
		public PlayerActions()
		{
			m_Fire = CreatePlayerAction("Fire");
			m_AimDownSight = CreatePlayerAction("Aim Down Sight");
			m_NextFiringMode = CreatePlayerAction("Next Firing Mode");
			m_Sprint = CreatePlayerAction("Sprint");
			m_Jump = CreatePlayerAction("Jump");
			m_Crouch = CreatePlayerAction("Crouch");
			m_Prone = CreatePlayerAction("Prone");
			m_Gangsta = CreatePlayerAction("Gangsta");
			m_Interact = CreatePlayerAction("Interact");
			m_Reload = CreatePlayerAction("Reload");
			m_Holster = CreatePlayerAction("Holster");
			m_OpenMap = CreatePlayerAction("Open Map");
			m_PlaceMarker = CreatePlayerAction("Place Marker");
			m_PrimarySlot = CreatePlayerAction("PrimarySlot");
			m_SecondarySlot = CreatePlayerAction("SecondarySlot");
			m_ThirdSlot = CreatePlayerAction("ThirdSlot");
			m_GrenadeSlot = CreatePlayerAction("GrenadeSlot");
			m_ToggleDualWield = CreatePlayerAction("Toggle Dual Wield");
			m_Inventory = CreatePlayerAction("Inventory");
			MoveLeft = CreatePlayerAction("Move Left");
			MoveRight = CreatePlayerAction("Move Right");
			MoveUp = CreatePlayerAction("Move Up");
			MoveDown = CreatePlayerAction("Move Down");
			Move = CreateTwoAxisPlayerAction(MoveLeft, MoveRight, MoveDown, MoveUp);
			AimLeft = CreatePlayerAction("Aim Left");
			AimRight = CreatePlayerAction("Aim Right");
			AimUp = CreatePlayerAction("Aim Up");
			AimDown = CreatePlayerAction("Aim Down");
			Aim = CreateTwoAxisPlayerAction(AimLeft, AimRight, AimDown, AimUp);

			// Each HaxAction starts with all three flags false.
			Fire = new HaxAction();
			AimDownSight = new HaxAction();
			NextFiringMode = new HaxAction();
			Sprint = new HaxAction();
			Jump = new HaxAction();
			Crouch = new HaxAction();
			Prone = new HaxAction();
			Gangsta = new HaxAction();
			Interact = new HaxAction();
			Reload = new HaxAction();
			Holster = new HaxAction();
			OpenMap = new HaxAction();
			PlaceMarker = new HaxAction();
			PrimarySlot = new HaxAction();
			SecondarySlot = new HaxAction();
			ThirdSlot = new HaxAction();
			GrenadeSlot = new HaxAction();
			ToggleDualWield = new HaxAction();
			Inventory = new HaxAction();
		}

		/// <summary>
		/// Adds keyboard, mouse and controller defaults, then sets the listen options used when the
		/// player rebinds. Controller Action3 is a default for both m_Interact and m_Reload.
		/// m_Gangsta, m_OpenMap and m_PlaceMarker get keyboard defaults only.
		/// </summary>
		public static PlayerActions CreateWithDefaultBindings()
		{
			var playerActions = new PlayerActions();
			playerActions.m_Fire.AddDefaultBinding(InputControlType.RightTrigger);
			playerActions.m_Fire.AddDefaultBinding(Mouse.LeftButton);
			playerActions.m_AimDownSight.AddDefaultBinding(Mouse.RightButton);
			playerActions.m_AimDownSight.AddDefaultBinding(InputControlType.LeftTrigger);
			playerActions.m_NextFiringMode.AddDefaultBinding(Key.V);
			playerActions.m_NextFiringMode.AddDefaultBinding(Mouse.Button5);
			playerActions.m_NextFiringMode.AddDefaultBinding(InputControlType.RightStickButton);
			playerActions.m_Sprint.AddDefaultBinding(Key.LeftShift);
			playerActions.m_Sprint.AddDefaultBinding(InputControlType.LeftStickButton);
			playerActions.m_Interact.AddDefaultBinding(InputControlType.Action3);
			playerActions.m_Interact.AddDefaultBinding(Key.F);
			playerActions.m_Jump.AddDefaultBinding(Key.Space);
			playerActions.m_Jump.AddDefaultBinding(InputControlType.Action1);
			playerActions.m_Crouch.AddDefaultBinding(InputControlType.Action2);
			playerActions.m_Crouch.AddDefaultBinding(Key.C);
			playerActions.m_Crouch.AddDefaultBinding(Key.LeftControl);
			playerActions.m_Prone.AddDefaultBinding(InputControlType.Action4);
			playerActions.m_Prone.AddDefaultBinding(Key.Z);
			playerActions.m_Gangsta.AddDefaultBinding(Key.G);
			playerActions.m_Reload.AddDefaultBinding(Key.R);
			playerActions.m_Reload.AddDefaultBinding(InputControlType.Action3);
			playerActions.m_PrimarySlot.AddDefaultBinding(Key.Key1);
			playerActions.m_PrimarySlot.AddDefaultBinding(InputControlType.DPadRight);
			playerActions.m_SecondarySlot.AddDefaultBinding(Key.Key2);
			playerActions.m_SecondarySlot.AddDefaultBinding(InputControlType.DPadLeft);
			playerActions.m_ThirdSlot.AddDefaultBinding(Key.Key3);
			playerActions.m_ThirdSlot.AddDefaultBinding(InputControlType.DPadDown);
			playerActions.m_GrenadeSlot.AddDefaultBinding(Key.Key4);
			playerActions.m_GrenadeSlot.AddDefaultBinding(InputControlType.RightBumper);
			playerActions.m_ToggleDualWield.AddDefaultBinding(Key.T);
			playerActions.m_ToggleDualWield.AddDefaultBinding(Mouse.Button4);
			playerActions.m_Inventory.AddDefaultBinding(Key.Tab);
			playerActions.m_Inventory.AddDefaultBinding(InputControlType.Command);
			playerActions.m_Holster.AddDefaultBinding(Key.X);
			playerActions.m_Holster.AddDefaultBinding(InputControlType.DPadUp);
			playerActions.m_OpenMap.AddDefaultBinding(Key.M);
			playerActions.m_PlaceMarker.AddDefaultBinding(Key.E);
			// Movement gets WASD, the arrow keys and the left stick, so any of the three drives
			// Move.
			playerActions.MoveLeft.AddDefaultBinding(Key.A);
			playerActions.MoveRight.AddDefaultBinding(Key.D);
			playerActions.MoveUp.AddDefaultBinding(Key.W);
			playerActions.MoveDown.AddDefaultBinding(Key.S);
			playerActions.MoveLeft.AddDefaultBinding(Key.LeftArrow);
			playerActions.MoveRight.AddDefaultBinding(Key.RightArrow);
			playerActions.MoveUp.AddDefaultBinding(Key.UpArrow);
			playerActions.MoveDown.AddDefaultBinding(Key.DownArrow);
			playerActions.MoveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
			playerActions.MoveRight.AddDefaultBinding(InputControlType.LeftStickRight);
			playerActions.MoveUp.AddDefaultBinding(InputControlType.LeftStickUp);
			playerActions.MoveDown.AddDefaultBinding(InputControlType.LeftStickDown);
			// Mouse motion and the right stick both drive Aim; the positive mouse Y direction
			// feeds AimUp.
			playerActions.AimLeft.AddDefaultBinding(Mouse.NegativeX);
			playerActions.AimRight.AddDefaultBinding(Mouse.PositiveX);
			playerActions.AimUp.AddDefaultBinding(Mouse.PositiveY);
			playerActions.AimDown.AddDefaultBinding(Mouse.NegativeY);
			playerActions.AimLeft.AddDefaultBinding(InputControlType.RightStickLeft);
			playerActions.AimRight.AddDefaultBinding(InputControlType.RightStickRight);
			playerActions.AimUp.AddDefaultBinding(InputControlType.RightStickUp);
			playerActions.AimDown.AddDefaultBinding(InputControlType.RightStickDown);
			playerActions.ListenOptions.IncludeUnknownControllers = true;
			// In InControl, zero sets no limit on how many bindings one action may collect while
			// listening.
			playerActions.ListenOptions.MaxAllowedBindings = 0U;
			// When a new binding is set, any other action in this set that uses the same binding
			// loses it.
			playerActions.ListenOptions.UnsetDuplicateBindingsOnSet = true;
			playerActions.ListenOptions.IncludeMouseButtons = true;
			playerActions.ListenOptions.IncludeModifiersAsFirstClassKeys = true;
			playerActions.ListenOptions.IncludeMouseScrollWheel = true;
			playerActions.mInputType = InputType.Any;
			return playerActions;
		}

		/// <summary>
		/// The key here must match the one LoadBindings reads. It differs from the vehicle set's
		/// key, so the two sets do not overwrite each other's data.
		/// </summary>
		public void SaveBindings()
		{
			var data = Save();
			PlayerPrefs.SetString("Bindings", data);
		}

		/// <summary>
		/// Does nothing when no data was saved, leaving the current bindings in place.
		/// </summary>
		public void LoadBindings()
		{
			if (PlayerPrefs.HasKey("Bindings"))
			{
				var data = PlayerPrefs.GetString("Bindings");
				Load(data);
			}
		}

		/// <summary>
		/// Holds three separate press-state flags with no logic of its own; keeping them consistent
		/// is up to whoever writes them.
		/// </summary>
		public class HaxAction
		{
			public bool WasPressed;
			public bool IsPressed;
			public bool WasReleased;
		}
	}
}
