/*
 * Go hits the local player with a 10000-strength upward headshot, but only when their torso lies
 * at a lower world z than this object.
 */
using UnityEngine;

public class KillLocalPlayerIfBehindMe : MonoBehaviour
{
    public void Go()
    {
        if (Player.localPlayer.Torso.transform.position.z < transform.position.z) Player.localPlayer.m_playerDeath.TakeDamage(Vector3.up * 10000f, Vector3.zero, false, null, shouldDamageTimer: false, dealSelfDamage: false, null, null, giveDMGFeedback: true, lethal: true, dontReturnToSender: false);
    }
}
