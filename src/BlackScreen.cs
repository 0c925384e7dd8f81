/*
 * Blacks out the player's view at once and fades back in over fadeTime seconds of unscaled time;
 * used to hide the jump when a player stuck in geometry is put down.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackScreen : MonoBehaviour
{
    public Image image;

    public float fadeTime = 1f;

    private float m_Counter;

    public void Go()
    {
        m_Counter = fadeTime;
        Show(1f);
    }

    private void Update()
    {
        if (m_Counter <= 0f)
        {
            return;
        }
        m_Counter -= Time.unscaledDeltaTime;
        Show(Mathf.Clamp01(m_Counter / fadeTime));
    }

    private void Show(float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
        image.enabled = alpha > 0f;
    }
}
