/*
 * Holds inspector references to the ring, the plane, two loot presets and three single-item
 * pickups. Only the soul and bomb pickups are exposed, through read-only properties.
 */
using UnityEngine;


namespace Landfall.Network
{
    public class ServerClient : MonoBehaviour
    {
        [SerializeField] private GameObject m_TheRing;
        [SerializeField] private GameObject m_Plane;

        [SerializeField] private LootPreset m_BlessingLootPreset;
        [SerializeField] private LootPreset m_SpellDropLootPreset;

        /// <summary>
        /// The Header attribute only groups the following fields in the inspector.
        /// </summary>
        [Header("Special Single Loot Items")] [SerializeField]
        private Pickup m_BombPreset;

        [SerializeField] private Pickup m_SoulPreset;
        [SerializeField] private Pickup m_BlessingPreset;

        public Pickup SoulPickup
        {
            get { return this.m_SoulPreset; }
        }

        public Pickup BombPickup
        {
            get { return this.m_BombPreset; }
        }
    }
}
