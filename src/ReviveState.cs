/// <summary>
/// Byte-backed revive phases: Start is 0, Stop is 1 and Finished is 2.
/// </summary>
public enum ReviveState : byte
{
	Start = 0,
	Stop,
	Finished,
}
