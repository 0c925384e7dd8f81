/*
 * A blessing's shield that soaks up projectiles. It holds up to health points; each projectile
 * that hits it takes its damage off once (ProjectileHit asks a surface twice per hit) and then ends
 * on the shield as on any surface without health. When the points run out the shield breaks and
 * puts its blessing on cooldown through the player's BlessingCooldownHandler. AddHP regrows it up to
 * health and Reset fills it.
 */
using UnityEngine;

public class ProjectileHitSurfaceShield : ProjectileHitSurface
{
    public float health = 100f;

    private float m_CurrentHealth;

    private GameObject m_LastProjectile;

    private Curse m_Curse;

    private BlessingCooldownHandler m_CooldownHandler;

    private void Awake()
    {
        m_CurrentHealth = health;
    }

    private void Start()
    {
        m_Curse = GetComponentInParent<Curse>();
        m_CooldownHandler = transform.root.GetComponentInChildren<BlessingCooldownHandler>();
    }

    public override HitEffect HitSurface(RaycastHit hit, GameObject projectile)
    {
        if (projectile == m_LastProjectile)
        {
            return HitEffect.CanContinue;
        }
        m_LastProjectile = projectile;
        ProjectileHit bullet = projectile.GetComponent<ProjectileHit>();
        if (bullet && m_CurrentHealth > 0f)
        {
            m_CurrentHealth = Mathf.Max(0f, m_CurrentHealth - bullet.damage);
            if (m_CurrentHealth <= 0f && m_Curse && m_CooldownHandler)
            {
                m_CooldownHandler.TryDoBlessing(m_Curse, "Defensive");
            }
        }
        return HitEffect.CanContinue;
    }

    public void AddHP(float hp)
    {
        m_CurrentHealth = Mathf.Min(health, m_CurrentHealth + hp);
    }

    public float GetCurrentHealth()
    {
        return m_CurrentHealth;
    }

    public void Reset()
    {
        m_CurrentHealth = health;
    }
}
