/*
 * On start, switches the local player's time mode with the configured transition and duration. It
 * then hooks both held guns so that every shot adds m_shootForce to this object's PhysicsScaler.
 * Weapons without a Gun component are skipped. Player.localPlayer must already exist when Start
 * runs.
 */
using UnityEngine;

public class EndGameScreen : MonoBehaviour
{
    TimeHandler m_timeHandler;
    public float m_slowDownDuration = 3f;
    public TimeHandler.TimeTransition m_timeTransition;
    PhysicsScaler m_scaler;
    public float m_shootForce = 1f;
    WeaponHandler m_wHandler;

    void Start()
    {
        m_scaler = GetComponent<PhysicsScaler>();

        m_timeHandler = Player.localPlayer.GetComponent<TimeHandler>();
        m_timeHandler.ChangeTimeMode(m_timeTransition, m_slowDownDuration);
        m_wHandler = Player.localPlayer.GetComponent<WeaponHandler>();

        if(m_wHandler.rightWeapon)
        {
            var g = m_wHandler.rightWeapon.GetComponent<Gun>();
            if(g)
            {
                g.shootEvent.AddListener(WinShooting);
            }
        }
        if (m_wHandler.leftWeapon)
        {
            var g = m_wHandler.leftWeapon.GetComponent<Gun>();
            if (g)
            {
                g.shootEvent.AddListener(WinShooting);
            }
        }
    }

    public void WinShooting()
    {
        m_scaler.AddForce(m_shootForce);
    }
}
