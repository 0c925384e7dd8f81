/*
 * Heals the local player on each reload by amount times the share of the magazine that was empty;
 * dual wielding always uses 0.7. Example: with 5 of 20 rounds left, it heals 20 × 0.75 = 15.
 */
using UnityEngine;

public class Blessing_HealOnReload : MonoBehaviour
{
    Player player;
    public float amount = 20;

    void Start()
    {
        player = GetComponentInParent<Player>();
        if (player != Player.localPlayer)
        {
            return;
        }

        player.m_weaponHandler.ReloadAction += Reload;
    }

    private void OnDestroy()
    {
        if (!player || !player.m_weaponHandler)
        {
            return;
        }
        player.m_weaponHandler.ReloadAction -= Reload;
    }
    public void Reload(int numberOfBulletInMagBefore, int magSize, bool isDualWeild)
    {
        float bulletPercentage = (float)numberOfBulletInMagBefore / magSize;
        bulletPercentage = 1 - bulletPercentage;

        if (isDualWeild)
        {
            bulletPercentage = .7f;
        }

        player.m_playerDeath.Heal(amount * bulletPercentage);
    }
}
