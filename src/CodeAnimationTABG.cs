/*
 * The game's code animation for doors, pillars, the menu logo and the start button: a
 * CodeAnimation, which scales the object along its curve when Play is called or, with playOnAwake,
 * when it is switched on.
 */
public class CodeAnimationTABG : CodeAnimation
{
}
