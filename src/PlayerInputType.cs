/*
 * Names for the input types that player code compares against; keyboard and mouse are one
 * keyboard input type.
 */
public static class PlayerInputType
{
    public const InputType KeyboardMouse = InputType.Keyboard;
}
