/// <summary>
/// Three implicitly numbered members; Any is 0, Left is 1 and Right is 2.
/// </summary>
public enum LeftRight
{
	Any,
	Left,
	Right,
}
