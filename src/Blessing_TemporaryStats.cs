/*
 * Applies tmpStats to the Player for duration seconds after AddStats. Calling it again while
 * active only restarts the timer, so the stats do not stack. Example: with duration 5, calls at 0
 * s and 3 s end at 8 s. Update or OnDestroy removes the stats once.
 */
using UnityEngine;

public class Blessing_TemporaryStats : MonoBehaviour
{
    public CharacterStatMods tmpStats;
    Player player;

    public float duration = 5f;

    private void Awake()
    {
        player = GetComponentInParent<Player>();
    }

    public void AddStats()
    {
        if (player && !statsAreOn)
        {
            player.ChangeStats(tmpStats, true, false);
        }

        statsAreOn = true;

        counter = duration;
    }

    bool statsAreOn;
    float counter;

    private void Update()
    {
        if (statsAreOn)
        {
            counter -= Time.deltaTime;
            if (counter < 0)
            {
                if (player)
                {
                    player.ChangeStats(tmpStats, false, false);
                }

                statsAreOn = false;
            }
        }
    }

    private void OnDestroy()
    {
        if (player && statsAreOn)
        {
            player.ChangeStats(tmpStats, false, false);
        }

        statsAreOn = false;
    }
}
