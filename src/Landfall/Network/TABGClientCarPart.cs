/*
 * Holds one car part's index, name, health and Damagable link. The constructor fixes the index and
 * name, and DamageObject stays null until UpdateDamagableObject sets it.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class TABGClientCarPart
    {
        public Damagable DamageObject { get; private set; }
        public string PartName { get; private set; }

        public byte PartIndex { get; private set; }

        public float PartHealth { get; private set; }

        public TABGClientCarPart(byte index, float health, string name)
        {
            PartIndex = index;
            PartHealth = health;
            PartName = name;
        }

        public void UpdatePartHealth(float newHealth)
        {
            PartHealth = newHealth;
        }

        public void UpdateDamagableObject(Damagable d)
        {
            DamageObject = d;
        }
    }
}
