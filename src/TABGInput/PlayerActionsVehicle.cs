/*
 * Defines the driving input set, built the same way as the on-foot set. The shared Instance gets
 * default bindings first, then any bindings saved under its own PlayerPrefs key replace them.
 * Steering and throttle are combined into one two-axis Move action, and InputType turns the Any
 * setting into Keyboard or Controller based on the last device used.
 */
using UnityEngine;
using InControl;

namespace TABGInput
{
	public class PlayerActionsVehicle : PlayerActionSet
	{
		/// <summary>
		/// Shared instance that stays null until Instance is first read.
		/// </summary>
		private static PlayerActionsVehicle _instance;

		public PlayerAction HandBrake;

		public PlayerAction Honk;

		public PlayerAction TurnLeft;
		public PlayerAction TurnRight;
		public PlayerAction Accelerate;
		public PlayerAction Brake;
		/// <summary>
		/// Built in the constructor from TurnLeft and TurnRight on X and Brake and Accelerate on Y.
		/// </summary>
		public PlayerTwoAxisAction Move;

		private InputType mInputType;

		/// <summary>
		/// Creates the defaults before loading, so saved data fills actions that already exist.
		/// </summary>
		public static PlayerActionsVehicle Instance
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
		/// Same mapping as the on-foot set: keyboard, mouse or no input give Keyboard, and devices
		/// give Controller. The mapping only applies while the stored value is Any.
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

		public PlayerActionsVehicle()
		{
			HandBrake = CreatePlayerAction("Hand Brake");
			Honk = CreatePlayerAction("Honk Car");
			TurnLeft = CreatePlayerAction("Turn Left");
			TurnRight = CreatePlayerAction("Turn Right");
			Accelerate = CreatePlayerAction("Accelerate");
			Brake = CreatePlayerAction("Brake");
			// The argument order is negative X, positive X, negative Y, positive Y, so Accelerate
			// gives positive Y and Brake gives negative Y.
			Move = CreateTwoAxisPlayerAction(TurnLeft, TurnRight, Brake, Accelerate);
		}

		public static PlayerActionsVehicle CreateWithDefaultBindings()
		{
			var playerActions = new PlayerActionsVehicle();
			// HandBrake has only a keyboard default. Honk also gets the right stick button.
			playerActions.HandBrake.AddDefaultBinding(Key.Space);
			playerActions.Honk.AddDefaultBinding(Key.H);
			playerActions.Honk.AddDefaultBinding(InputControlType.RightStickButton);
			playerActions.TurnLeft.AddDefaultBinding(Key.A);
			playerActions.TurnRight.AddDefaultBinding(Key.D);
			playerActions.Accelerate.AddDefaultBinding(Key.W);
			playerActions.Brake.AddDefaultBinding(Key.S);
			playerActions.TurnLeft.AddDefaultBinding(Key.LeftArrow);
			playerActions.TurnRight.AddDefaultBinding(Key.RightArrow);
			playerActions.Accelerate.AddDefaultBinding(Key.UpArrow);
			playerActions.Brake.AddDefaultBinding(Key.DownArrow);
			playerActions.TurnLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
			playerActions.TurnRight.AddDefaultBinding(InputControlType.LeftStickRight);
			playerActions.Accelerate.AddDefaultBinding(InputControlType.LeftStickUp);
			playerActions.Brake.AddDefaultBinding(InputControlType.LeftStickDown);
			playerActions.ListenOptions.IncludeUnknownControllers = true;
			// Zero places no cap on the number of bindings per action when rebinding.
			playerActions.ListenOptions.MaxAllowedBindings = 0U;
			playerActions.ListenOptions.UnsetDuplicateBindingsOnSet = true;
			playerActions.ListenOptions.IncludeMouseButtons = true;
			playerActions.ListenOptions.IncludeModifiersAsFirstClassKeys = true;
			playerActions.ListenOptions.IncludeMouseScrollWheel = true;
			playerActions.mInputType = InputType.Any;
			return playerActions;
		}

		public void SaveBindings()
		{
			var data = Save();
			// This key is separate from the on-foot set's, and LoadBindings must read the same
			// key.
			PlayerPrefs.SetString("Bindings Vehicle", data);
		}

		/// <summary>
		/// Leaves the current bindings unchanged when nothing has been saved.
		/// </summary>
		public void LoadBindings()
		{
			if (PlayerPrefs.HasKey("Bindings Vehicle"))
			{
				var data = PlayerPrefs.GetString("Bindings Vehicle");
				Load(data);
			}
		}
	}
}
