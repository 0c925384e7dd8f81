/*
 * Each time DoHeal is called, passes healingAmount, 30 by default, to the Heal method of the
 * parent PlayerDeath.
 */
using UnityEngine;

public class HealParentPlayer : MonoBehaviour
{
    PlayerDeath playerDeath;
    public float healingAmount = 30;
    // Start is called before the first frame update
    void Start()
    {
        playerDeath = GetComponentInParent<PlayerDeath>();
    }

    public void DoHeal()
    {
        playerDeath.Heal(healingAmount);
    }
}
