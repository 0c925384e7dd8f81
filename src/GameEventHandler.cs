/*
 * Home of game-wide event hooks; Interactable imports it with using static, and nothing in it is
 * called in this tree.
 */
public static class GameEventHandler
{
}
