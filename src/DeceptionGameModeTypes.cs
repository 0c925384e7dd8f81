/// <summary>
/// Byte-backed event kinds; None is 0 and the rest count up in order.
/// </summary>
public enum DeceptionGameModeTypes : byte
{
	None = 0,
	TaskCompleted,
	VoteCast,
	EmergencyMeetingCalled,
	ReportDeadBody,
	StartGameButton,
}
