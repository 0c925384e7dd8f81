/*
 * Whites out the local player's view when stunned or blinded. Stun adds to the stun amount but
 * never lifts it above the call's cap, so a weak flash cannot undo a stronger one. The amount wears
 * off by recoveryPerSecond and sets the overlay's opacity, fully white from an amount of 1 up.
 */
using UnityEngine;
using UnityEngine.UI;

public class StunEffect : MonoBehaviour
{
    public Image overlay;

    public float recoveryPerSecond = 1f;

    private float m_Amount;

    public void Stun(float amount, float maxAmount)
    {
        m_Amount = Mathf.Max(m_Amount, Mathf.Min(m_Amount + amount, maxAmount));
    }

    private void Update()
    {
        m_Amount = Mathf.Max(0f, m_Amount - recoveryPerSecond * Time.deltaTime);
        Color color = overlay.color;
        color.a = Mathf.Clamp01(m_Amount);
        overlay.color = color;
        overlay.enabled = m_Amount > 0f;
    }
}
