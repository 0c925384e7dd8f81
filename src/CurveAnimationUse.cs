/// <summary>
/// Four members numbered 0 to 3; In is 0 and None is last.
/// </summary>
public enum CurveAnimationUse
{
	In = 0,
	Out,
	Boop,
	None,
}
