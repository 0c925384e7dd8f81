/*
 * Holds health for a body or vehicle part and routes incoming damage. Damage is scaled by
 * multiplier and armorFactor. It then goes to the root's PlayerDeath if there is one, else to
 * sendDamageTo, else it is subtracted here. In a network match NetworkInit supplies a callback
 * that reports the new health. NetworkDamage later applies the returned value and raises
 * outOfLiveEvent when it reaches zero.
 */
using System;

using Landfall.Network;

using UnityEngine;
using UnityEngine.Events;

public class Damagable : MonoBehaviour
{
    public float multiplier = 1;
    public float health = 100;
    public float armorFactor = 1f;

    public bool isMainDamagableOnBody = false;
    public bool highExplosive;

    [HideInInspector]
    public PlayerDeath playerDeath;
    public UnityEvent outOfLiveEvent;
    public UnityEvent damageEvent;
    public System.Action damageAction;
    public System.Action<Vector3, Vector3> damageActionWithInfo;

    [HideInInspector]
    public bool dead = false;

    Rigidbody rig;

    public Damagable sendDamageTo;

    public float CurrentHealth { get; private set; }

    void Start()
    {
        rig = GetComponent<Rigidbody>();
        CurrentHealth = health;
        playerDeath = transform.root.GetComponent<PlayerDeath>();
    }

    /// <summary>
    /// Damage is a vector whose magnitude is the amount; a zero vector returns at once, so even
    /// damageAction does not fire.
    /// </summary>
    public void TakeDamage(Vector3 damage, Vector3 hitPoint, bool sendDamageForward = true, ForceWrapper wrapper = null, NetworkOwner netOwner = null, bool selfDamage = false)
    {
        if (damage.magnitude == 0)
        {
            return;
        }

        // E.g. magnitude 10 with multiplier 2 and armorFactor 0.5 stays at magnitude 10.
        damage = new Vector3(damage.x * multiplier, damage.y * multiplier, damage.z * multiplier);

        damage *= armorFactor;

        if (damageAction != null)
        {
            damageAction();
        }
        if (playerDeath)
        {
            playerDeath.TakeDamage(damage, hitPoint, false, rig, false, selfDamage, wrapper, netOwner == null ? null : netOwner.InternalOwner);
        }
        else if (sendDamageTo)
        {
            sendDamageTo.TakeDamage(damage, hitPoint, true, wrapper, netOwner);
        }
        else
        {
            if (!dead)
            {
                // Health only drops while alive, yet a dead part still reaches the callbacks
                // below.
                CurrentHealth -= damage.magnitude;
            }
            // Once NetworkInit has set the callback, a network match reports the health and
            // returns before damageEvent and the death check; death then comes only through
            // NetworkDamage.
            if (PhotonServerConnector.IsNetworkMatch && m_OnDamageAction != null)
            {
                m_OnDamageAction(m_CarIndex, m_PartIndex, CurrentHealth);
                return;
            }
            else if (damageEvent != null)
            {
                damageEvent.Invoke();
            }

            if (CurrentHealth <= 0 && !dead)
            {
                dead = true;
                outOfLiveEvent.Invoke();
            }
        }
    }

    #region Network Functions
    public void AssignNewHealth(int newHealth)
    {
        CurrentHealth = newHealth;
        dead = false;
    }
    
    public void RefillHP()
    {
        CurrentHealth = health;
        dead = false;
    }

    private Action<int, byte, float> m_OnDamageAction;
    private byte m_PartIndex;
    private int m_CarIndex;

    public void NetworkInit(byte carPartIndex, float carPartHealth, int carIndex, Action<int, byte, float> onDamage)
    {
        CurrentHealth = carPartHealth;
        m_PartIndex = carPartIndex;
        m_CarIndex = carIndex;
        m_OnDamageAction = onDamage;
    }

    public void NetworkDamage(float newHealth)
    {
        CurrentHealth = newHealth;
        if (CurrentHealth <= 0 && !dead)
        {
            dead = true;
            outOfLiveEvent.Invoke();
        }
    }
    #endregion

    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}
