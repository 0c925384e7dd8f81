/*
 * Names for bullet effects as the network code compares them: None is the shot without an effect,
 * for which no effect byte is sent.
 */
public static class BulletEffect
{
	public const BulletEffectType None = BulletEffectType.Nothing;
}
