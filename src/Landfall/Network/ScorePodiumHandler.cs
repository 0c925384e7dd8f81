/*
 * Shows end-of-match podiums. Awake collects every child of this transform as a podium and hides
 * it. Populate then reveals one podium per player in list order, writes the upper-cased name on
 * its TextMeshPro, and spawns a copy of that player's character there. A spawned player in a
 * different group from the local player gets the enemy material and isFriendly set to false. Its
 * gear is replaced by the recorded gear, and a recorded weapon is picked up after a delay.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Landfall.Network
{
    public class ScorePodiumHandler : MonoBehaviour
    {
        private GameObject[] m_Podiums;

        private PhotonServerHandler m_ServerHandler;

        private void Awake()
        {
            this.m_ServerHandler = GameObject.FindObjectOfType<PhotonServerHandler>();
            var i = this.transform.childCount;
            this.m_Podiums = new GameObject[i];
            for (var index = 0; index < i; index++)
            {
                this.m_Podiums[index] = this.transform.GetChild(index).gameObject;
                this.m_Podiums[index].SetActive(false);
            }
        }

        /// <summary>
        /// Players map to podiums by position, so the list must not be longer than the number of
        /// child podiums, or m_Podiums[index] throws. Awake must have run first.
        /// </summary>
        public void Populate(List<TABGPlayerClient> players)
        {
            
            var i = players.Count;
            for (var index = 0; index < i; index++)
            {
                var podium = m_Podiums[index];
                var player = players[index];

                podium.SetActive(true);
                m_Podiums[index].GetComponentInChildren<TextMeshPro>().text = player.PlayerName.ToUpper();

                SpawnPodiumPlayer(this.m_ServerHandler, players[index], podium.transform.position,
                    podium.transform.rotation);
            }
        }

        private GameObject SpawnPodiumPlayer(PhotonServerHandler serverHandler, TABGPlayerClient player, Vector3 pos, Quaternion rot)
        {
            
            var spawnedPlayer = Instantiate(serverHandler.PlayerObject, pos, rot);

            spawnedPlayer.FetchComponent<NetworkPlayer>().GetControl(serverHandler, false, player);

            if (player.GroupIndex != serverHandler.LocalPlayer.GroupIndex)
            {
                spawnedPlayer.GetComponent<PlayerMaterialSwapper>().SetMaterial(serverHandler.EnemyMaterial);
                spawnedPlayer.GetComponent<Player>().isFriendly = false;
            }
            
            var localGearStuff = spawnedPlayer.GetComponent<CharacterGearHandler>();
            // Without a gear handler the spawn stops here, leaving the character without gear or
            // weapon. Populate ignores the null result.
            if (localGearStuff == null)
            {
                Debug.LogError("No GearHandler can be found on player: " + player.PlayerName, spawnedPlayer);
                return null;
            }

            localGearStuff.RemoveAllGear();
            localGearStuff.AttachGear(player.GearData);

            
            // A WeaponType of int.MaxValue means no weapon. An id missing from the loot database
            // is skipped as well.
            if (player.WeaponType != int.MaxValue && LootDatabase.Instance.HasDataEntry(player.WeaponType))
            {
                var weaponPickup = Instantiate(LootDatabase.Instance.GetDataEntry(player.WeaponType).prefab);
                spawnedPlayer.GetComponent<InteractionHandler>().NetworkPickUpWIthDelay(2, weaponPickup.GetComponent<Pickup>());
            }

            return spawnedPlayer;
        }
    }
}
