/// <summary>
/// Two outcomes: CanContinue is 0 and MustReturn is 1.
/// </summary>
public enum HitEffect
{
	CanContinue = 0,
	MustReturn,
}
