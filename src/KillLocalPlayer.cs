/*
 * Go hits the local player's death component with a 100000-strength upward headshot; a local
 * player must exist.
 */
using UnityEngine;

public class KillLocalPlayer : MonoBehaviour
{
    public void Go()
    {
        Player.localPlayer.m_playerDeath.TakeDamage(100000f * Vector3.up, Vector3.zero, false, null, shouldDamageTimer: false, dealSelfDamage: false, null, null, giveDMGFeedback: true, lethal: true, dontReturnToSender: false);
    }
}
