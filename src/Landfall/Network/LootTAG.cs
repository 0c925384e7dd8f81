/*
 * Supplies the loot for a spawn point, either fixed once through DecideYou or GiveDecidedLoot, or
 * rolled from the preset.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class LootTAG : MonoBehaviour
    {
        public bool DontRemove;
        public LootPreset lootPreset;
        private Loot[] m_DecidedLoot;
        private bool m_HasDecided = false;
        /// <summary>
        /// Until loot is decided, every call rolls the preset again and may return different loot.
        /// </summary>
        public Loot[] GetLoot()
        {
            //If the Server "decided" our loot, we recieved it over the network, use this.
            if (m_HasDecided)
            {
                return m_DecidedLoot;
            }


            return lootPreset.GetWeaponToSpawn();
        }

        public void DecideYou()
        {
            Decide();
        }

        public void GiveDecidedLoot(Loot[] loot)
        {
            m_HasDecided = true;
            m_DecidedLoot = loot;
        }

        private void Decide()
        {
            m_DecidedLoot = lootPreset.GetWeaponToSpawn();
            m_HasDecided = true;
        }
    }
}
