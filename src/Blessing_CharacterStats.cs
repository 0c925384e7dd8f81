/*
 * Applies a bundle of character stat modifiers to the owning Player while this curse-style
 * blessing is held, and defines that bundle with operators that combine bundles and take them
 * apart. CurseInit and ReleaseCurse pass the same statMods to Player.ChangeStats, first with the
 * first flag true and then with it false. CurseAddStack does nothing, so further stacks leave the
 * stats as they are.
 */
using UnityEngine;

public class Blessing_CharacterStats : Curse
{
    public CharacterStatMods statMods;
    public bool test;

    public override void CurseAddStack()
    {

    }

    public override void CurseInit()
    {
        // The Player is looked up again on each call, so it must still be an ancestor when the
        // curse is released.
        GetComponentInParent<Player>().ChangeStats(statMods, true, true);
    }

    public override void ReleaseCurse()
    {
        GetComponentInParent<Player>().ChangeStats(statMods, false, true);
    }

    void Start()
    {

    }
}


/// <summary>
/// Multipliers default to 1 and additive fields to 0, so a new instance is neutral: adding it to
/// another bundle returns equal values.
/// </summary>
[System.Serializable]
public class CharacterStatMods
{

    public float speedMultiplier = 1;
    public float jumpMultiplier = 1;
    public int extraJumps = 0;
    public float gravityMultiplier = 1;
    public float recoilMultiplier = 1;

    public float healingMultipier = 1;
    public float healingSpeedMultipier = 1;
    public float knockbackMultiplier = 1;
    public float selfKnockbackMultiplier = 1;

    public float healthMultiplier = 1;
    public float sizeMultiplier = 1;
    public float bulletSpeedMultiplier = 1;
    public float fireRateMultiplier = 1;
    public float spreadMultiplier = 1;
    public float stoppingPowerMultiplier = 1;
    public float magSizeMultiplier = 1;
    public float reloadSpeedMultiplier = 1;
    public float bulletDmgMultiplier = 1;

    public float attackSpeedPerHpLoss = 0;
    public float lifeStealAdd = 0;
    public float bulletsHealTeammates = 0;

    public float spreadAdd = 0;
    public float movementSpeedAdd = 0;
    public float regenerationAdd = 0;
    public float healthAdd = 0;

    public float bulletDmgAdd = 0;
    // Static method to overload the + operator for adding two instances
    public static CharacterStatMods operator +(CharacterStatMods a, CharacterStatMods b)
    {

        // Builds a new bundle and leaves both operands unchanged. Multipliers are multiplied,
        // while additive fields and extraJumps are summed. Example: speedMultiplier 1.2 and 1.5
        // gives 1.8, and extraJumps 1 and 2 gives 3.
        CharacterStatMods val = new CharacterStatMods();
        val.speedMultiplier = a.speedMultiplier * b.speedMultiplier;
        val.jumpMultiplier = a.jumpMultiplier * b.jumpMultiplier;
        val.extraJumps = a.extraJumps + b.extraJumps;
        val.gravityMultiplier = a.gravityMultiplier * b.gravityMultiplier;
        val.recoilMultiplier = a.recoilMultiplier * b.recoilMultiplier;
        val.healingMultipier = a.healingMultipier * b.healingMultipier;
        val.healingSpeedMultipier = a.healingSpeedMultipier * b.healingSpeedMultipier;
        val.healthMultiplier = a.healthMultiplier * b.healthMultiplier;
        val.sizeMultiplier = a.sizeMultiplier * b.sizeMultiplier;
        val.bulletSpeedMultiplier = a.bulletSpeedMultiplier * b.bulletSpeedMultiplier;
        val.fireRateMultiplier = a.fireRateMultiplier * b.fireRateMultiplier;
        val.spreadMultiplier = a.spreadMultiplier * b.spreadMultiplier;
        val.stoppingPowerMultiplier = a.stoppingPowerMultiplier * b.stoppingPowerMultiplier;
        val.reloadSpeedMultiplier = a.reloadSpeedMultiplier * b.reloadSpeedMultiplier;
        val.magSizeMultiplier = a.magSizeMultiplier * b.magSizeMultiplier;
        val.knockbackMultiplier = a.knockbackMultiplier * b.knockbackMultiplier;
        val.selfKnockbackMultiplier = a.selfKnockbackMultiplier * b.selfKnockbackMultiplier;

        val.attackSpeedPerHpLoss = a.attackSpeedPerHpLoss + b.attackSpeedPerHpLoss;
        val.lifeStealAdd = a.lifeStealAdd + b.lifeStealAdd;
        val.bulletsHealTeammates = a.bulletsHealTeammates + b.bulletsHealTeammates;
        val.spreadAdd = a.spreadAdd + b.spreadAdd;
        val.movementSpeedAdd = a.movementSpeedAdd + b.movementSpeedAdd;
        val.regenerationAdd = a.regenerationAdd + b.regenerationAdd;
        val.healthAdd = a.healthAdd + b.healthAdd;

        val.bulletDmgAdd = a.bulletDmgAdd + b.bulletDmgAdd;
        val.bulletDmgMultiplier = a.bulletDmgMultiplier * b.bulletDmgMultiplier;
        return val;
    }

    internal float Health()
    {
        // Adds the additive health to the health multiplier; for example, 1.5 and 0.2 give 1.7.
        return healthMultiplier + healthAdd;
    }

    // Static method to overload the - operator for subtracting two instances
    public static CharacterStatMods operator -(CharacterStatMods a, CharacterStatMods b)
    {
        // Reverses +: multipliers are divided and additive fields are subtracted, so (a + b) - b
        // gives back a up to float rounding. Example: speedMultiplier 1.8 / 1.5 gives 1.2. A zero
        // multiplier in b yields infinity or NaN for that field.
        CharacterStatMods val = new CharacterStatMods();
        val.speedMultiplier = a.speedMultiplier / b.speedMultiplier;
        val.jumpMultiplier = a.jumpMultiplier / b.jumpMultiplier;
        val.extraJumps = a.extraJumps - b.extraJumps;
        val.gravityMultiplier = a.gravityMultiplier / b.gravityMultiplier;
        val.recoilMultiplier = a.recoilMultiplier / b.recoilMultiplier;
        val.healingMultipier = a.healingMultipier / b.healingMultipier;
        val.healingSpeedMultipier = a.healingSpeedMultipier / b.healingSpeedMultipier;
        val.healthMultiplier = a.healthMultiplier / b.healthMultiplier;
        val.sizeMultiplier = a.sizeMultiplier / b.sizeMultiplier;
        val.bulletSpeedMultiplier = a.bulletSpeedMultiplier / b.bulletSpeedMultiplier;
        val.fireRateMultiplier = a.fireRateMultiplier / b.fireRateMultiplier;
        val.spreadMultiplier = a.spreadMultiplier / b.spreadMultiplier;
        val.stoppingPowerMultiplier = a.stoppingPowerMultiplier / b.stoppingPowerMultiplier;
        val.reloadSpeedMultiplier = a.reloadSpeedMultiplier / b.reloadSpeedMultiplier;
        val.knockbackMultiplier = a.knockbackMultiplier / b.knockbackMultiplier;
        val.selfKnockbackMultiplier = a.selfKnockbackMultiplier / b.selfKnockbackMultiplier;
        val.magSizeMultiplier = a.magSizeMultiplier / b.magSizeMultiplier;

        val.attackSpeedPerHpLoss = a.attackSpeedPerHpLoss - b.attackSpeedPerHpLoss;
        val.lifeStealAdd = a.lifeStealAdd - b.lifeStealAdd;
        val.bulletsHealTeammates = a.bulletsHealTeammates - b.bulletsHealTeammates;
        val.spreadAdd = a.spreadAdd - b.spreadAdd;
        val.movementSpeedAdd = a.movementSpeedAdd - b.movementSpeedAdd;
        val.regenerationAdd = a.regenerationAdd - b.regenerationAdd;
        val.healthAdd = a.healthAdd - b.healthAdd;

        val.bulletDmgAdd = a.bulletDmgAdd - b.bulletDmgAdd;

        val.bulletDmgMultiplier = a.bulletDmgMultiplier / b.bulletDmgMultiplier;

        return val;
    }

    internal float GetRateOfFire(float missingHP)
    {
        // Rate of fire grows linearly with missing health and is also scaled by healingMultipier.
        // Example: fireRateMultiplier 1, attackSpeedPerHpLoss 0.01, 40 missing HP and
        // healingMultipier 1 give 1.4.
        return fireRateMultiplier + attackSpeedPerHpLoss * missingHP * healingMultipier;
    }
}
