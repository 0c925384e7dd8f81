/// <summary>
/// Applies slowAmount as movement damage to the target's MovementHandler in its parents, when
/// present.
/// </summary>
public class PlayerEffect_Slow : PlayerEffect
{
	public float slowAmount = 100f;

	public override void DoEffect(UnityEngine.Transform target, float multiplier)
	{
		MovementHandler componentInParent = target.GetComponentInParent<MovementHandler>();
		componentInParent?.TakeMovementDamage(slowAmount);
	}
}
