/*
 * Trigger that damages any live player touching it, at most once per cooldown.
 */
using UnityEngine;

public class KillBox : MonoBehaviour
{
    public float dmg = 1000f;

    public float cooldown;

    private float lastTime;

    private void OnTriggerStay(Collider other)
    {
        PlayerDeath componentInParent = other.transform.root.GetComponent<PlayerDeath>();
        if (componentInParent && !componentInParent.dead)
        {
            // lastTime is shared by all players, so one hit starts the cooldown for everyone; with
            // cooldown 0, every stay call damages.
            if (lastTime + cooldown > Time.time)
            {
                return;
            }
            lastTime = Time.time;

            
            // Damage is dmg directed straight up at the collider's position; dead players are
            // skipped and do not reset the cooldown.
            componentInParent.TakeDamage(dmg * Vector3.up, other.transform.position, false, null, false, false, null, null, true, true, false);
        }
    }
}
