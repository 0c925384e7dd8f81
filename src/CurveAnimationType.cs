/// <summary>
/// Four members numbered 0 to 3 in declaration order, starting with Scale.
/// </summary>
public enum CurveAnimationType
{
	Scale = 0,
	Position,
	RectPosition,
	Rotation,
}
