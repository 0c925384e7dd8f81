/// <summary>
/// Byte-backed menu error codes; None is 0 and Disconnect is 1.
/// </summary>
public enum MenuError : byte
{
	None = 0,
	Disconnect,
}
