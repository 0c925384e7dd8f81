// Stand-in for the input-actions library's enums (InControl): the keys, mouse controls and
// controller controls that actions are bound to, and the kinds of binding.
namespace InControl
{
    public enum BindingSourceType
    {
        None,
        DeviceBindingSource,
        KeyBindingSource,
        MouseBindingSource,
        UnknownDeviceBindingSource
    }

    public enum Key
    {
        None,
        A, C, D, E, F, G, H, M, R, S, T, V, W, X, Z,
        Key1, Key2, Key3, Key4,
        Space, Tab, LeftShift, LeftControl,
        LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public enum Mouse
    {
        None,
        LeftButton,
        RightButton,
        Button4,
        Button5,
        NegativeX,
        PositiveX,
        NegativeY,
        PositiveY
    }

    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        LeftTrigger, RightTrigger, RightBumper,
        Command
    }
}
