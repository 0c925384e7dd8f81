/*
 * The kind of hit a DoEffect request reports, written as a byte after the victim's index:
 * MiscEffect is an effect with an id, amount and duration (PhotonServerHandler.ClientDoMiscEffect).
 */
public static class HitType
{
	public const byte MiscEffect = 1;
}
