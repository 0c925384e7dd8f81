/*
 * The device family a player's actions listen to: Any follows whichever kind of device was used
 * last, the others pin the actions to keyboard and mouse or to a controller.
 */
public enum InputType
{
    Any,
    Keyboard,
    Controller
}
