/// <summary>
/// A uint-backed enum with one member set to an explicit constant.
/// </summary>
public enum EQU8ConnectionStatus : uint
{
    ERROR_NONE = 478281728u,
}
