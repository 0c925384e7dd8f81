/*
 * Enlarges an effect by a stacking factor. DoStackScaling blends the factor toward 1, multiplies
 * in projectile damage relative to 30, then scales size, any Explosion damage and any screen shake
 * by the result, which it returns.
 */
using UnityEngine;

public class ObjectStacking : MonoBehaviour
{
    [Range(0f, 2f)]
    public float stackingAmount = 0.5f;

    [Range(0f, 2f)]
    public float projectileDmgStacking = 0.5f;

    [Range(0f, 2f)]
    public float damageStacking = 0.5f;

    public float DoStackScaling(float stacking,float projectileDmg)
    {
        stacking = Mathf.Lerp(1, stacking, stackingAmount);

        // Example: stacking 2 at amount 0.5 gives 1.5; damage 60 at 0.5 gives 1.5; result 2.25.
        stacking *= Mathf.Lerp(1, projectileDmg / 30, projectileDmgStacking);


        transform.localScale *= stacking;

        Explosion explosion = GetComponent<Explosion>();
        if (explosion)
        {
            explosion.damage *= Mathf.Lerp(1, stacking, damageStacking);
        }

        AddScreenShake addScreenShake = GetComponent<AddScreenShake>();
        if (addScreenShake)
        {
            addScreenShake.shake *= stacking;
            addScreenShake.additionalRandom *= stacking;
        }

        return stacking;
    }
}
