/// <summary>
/// Byte-backed kick reasons, numbered 0 through 8 implicitly in declaration order.
/// </summary>
public enum KickMessage : byte
{
	Kick_Timeout1 = 0,
	Kick_Timeout15,
	Kick_Ban,
	Kick_Cache_Timeout,
	Kick_Cache_Invalid,
	Kick_Auth_Invalid,
	Kick_Agent_Turned_Off,
	Kick_FirstTimeUsingThisCheat,
	Kick_FirstTimeUsingThisCheat_After,
}
