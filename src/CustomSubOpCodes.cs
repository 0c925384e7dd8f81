/*
 * The game's own sub-operations of an RPCCall request (sent under ParameterCode.SubOpCode beside
 * TABGPhoton.Common.SubOpCode, so numbered apart from it): weapon, gear, health, healing, car,
 * marker, revive, blessing and curse, drop, spectator, effect, catchphrase and boss-fight messages.
 */
public static class CustomSubOpCodes
{
	public const byte WeaponChanged = 100;
	public const byte GearChanged = 101;
	public const byte HealthState = 102;
	public const byte Healing = 103;
	public const byte CarUpdate = 104;
	public const byte CarTempUpdate = 105;
	public const byte CarHit = 106;
	public const byte Marker = 107;
	public const byte Revive = 108;
	public const byte RespawnTeamMate = 109;
	public const byte ChangeBlessings = 110;
	public const byte RemoveCurse = 111;
	public const byte ClickedOnDrop = 112;
	public const byte NewSpectator = 113;
	public const byte DoEffect = 114;
	public const byte SendCatchPhrase = 115;
	public const byte SendBossResult = 116;
}
