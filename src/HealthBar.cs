/*
 * A health bar floating over one player, such as a boss or a player seen through a blessing. data
 * is the PlayerDeath it shows: each frame the fill follows that player's health out of 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public PlayerDeath data;

    public Image fill;

    private void Update()
    {
        if (data)
        {
            fill.fillAmount = Mathf.Clamp01(data.health / 100f);
        }
    }
}
