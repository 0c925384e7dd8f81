/*
 * Subscribes to the parent player's damage action, and unsubscribes on destroy. When a hit takes
 * health from above threshold to below it, the object moves to the hip and fires eventToCall.
 */
using UnityEngine;
using UnityEngine.Events;


public class ParentPlayerTakeDamageEvent : MonoBehaviour
{
    public float threshold = 30;

    Player player;
    public UnityEvent eventToCall;

    void Start()
    {
        player = GetComponentInParent<Player>();
        player.m_playerDeath.TakeDamageAction += TakeDamage;
    }

    void OnDestroy()
    {
        player.m_playerDeath.TakeDamageAction -= TakeDamage;
    }

    void TakeDamage(Vector3 dmg, Vector3 pos, bool donwDamage, Rigidbody hitRig)
    {
        // Example: health 40, hit magnitude 15, threshold 30 gives 25, so the event fires; a later
        // hit from 25 does not.
        if (player.m_playerDeath.health > threshold && player.m_playerDeath.health - dmg.magnitude < threshold)
        {
            transform.position = player.Hip.transform.position;
            eventToCall.Invoke();
        }
    }

   

   
}
