/*
 * Ids of the screen effects that VisualEffects.AddVisualEffect takes. Freeze is the effect shown
 * while waiting in the drop vehicle; VisualEffects has no handler for its id, so it changes nothing.
 */
public static class EffectSetting
{
    public const int Freeze = 2;
}
