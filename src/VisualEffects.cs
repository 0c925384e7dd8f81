/*
 * Routes effect ids to components on the same object. Id 1 stuns through StunEffect with the given
 * strength and cap, id 3 plays FadeToBlack if one exists, and all other ids do nothing.
 */
using UnityEngine;

public class VisualEffects : MonoBehaviour
{
    private StunEffect stunEffect;

    private LockedOutScreen lockedOutScreen;

    private FadeToBlack fadeToBlack;

    private void Start()
    {
        stunEffect = GetComponent<StunEffect>();
        fadeToBlack = GetComponent<FadeToBlack>();
    }

    public enum visualEffectType
    {
        BLIND = 1
    }

    public void AddVisualEffect(visualEffectType type, float strength, float maxAmount = 10f)
    {
        AddVisualEffect((int)type, strength, maxAmount);
    }

    public void AddVisualEffect(int id, float strength, float maxAmount = 10f)
    {
        if (id == 1)
        {
            stunEffect.Stun(strength, maxAmount);
        }
        if (id == 3 && (bool)fadeToBlack)
        {
            fadeToBlack.Play();
        }
    }
}
