/*
 * The code byte a request carries to say what its data is: INIT_TOKEN marks the player-init data.
 */
public static class Tokens
{
	public const byte INIT_TOKEN = 1;
}
