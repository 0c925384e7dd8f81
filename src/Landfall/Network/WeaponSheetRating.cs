/*
 * Holds a weapon name and a single average score for it.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class WeaponSheetRating
    {
        private string m_WeaponName;

        private float m_AvgScore;

        public string WeaponName
        {
            get { return m_WeaponName; }
        }

        public float AVGScore
        {
            get { return m_AvgScore; }
        }

        public WeaponSheetRating(string weaponName)
        {
            m_WeaponName = weaponName;
        }

        /// <summary>
        /// Replaces the stored average instead of adding to it; each call overwrites the value set
        /// by the previous one.
        /// </summary>
        public void AddScore(float avgScore)
        {
            m_AvgScore = avgScore;

            Debug.Log("Added AVG score: " + avgScore + " To Weapon: " + m_WeaponName);
        }
    }
}
