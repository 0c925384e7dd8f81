// Test helper for the player's tests: the offline scene of the start (ground, local player, dummy
// spawner, loot) and a record of the exceptions the frames caught.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public abstract class PlayerSceneTest : EngineTest
    {
        private readonly List<string> m_Exceptions = new List<string>();

        protected PlayerSceneTest()
        {
            Debug.LogHandler = (type, message) =>
            {
                if (type == LogType.Exception) m_Exceptions.Add(message);
            };
        }

        /// <summary>Builds the offline scene and runs its first frame; returns the local player.</summary>
        protected static Player Spawn()
        {
            Host.OfflineScene.Build();
            Engine.RunFrame();
            return Player.localPlayer;
        }

        /// <summary>The world pickup of that loot index lying in the scene.</summary>
        protected static Pickup Lying(int index) => Object.FindObjectsOfType<Pickup>().First(p => p.m_itemIndex == index && p.canInteract);

        /// <summary>A new world pickup of that loot index.</summary>
        protected static Pickup Drop(int index, Vector3 position) => Host.OfflineScene.Spawn(LootDatabase.Instance, index, position);

        /// <summary>Picks up the ammo and the rifle lying in the scene and lets the rifle load.</summary>
        protected static Gun Arm(Player player)
        {
            player.m_interactionHandler.PickUp(Lying(Host.LootPrefabs.RifleAmmo));
            player.m_interactionHandler.PickUp(Lying(Host.LootPrefabs.Rifle));
            Engine.RunSeconds(1f);
            return player.m_weaponHandler.rightWeapon.gun;
        }

        /// <summary>Holds a player's body parts still (the static pose a seat uses).</summary>
        protected static void HoldStill(Player player) => player.GetComponentInChildren<PlayerStaticAnimations>().EnableStaticAnims();

        /// <summary>A static target with health in front of a point, facing it.</summary>
        protected static Damagable Target(Vector3 position, Vector3 size, bool withBody = false)
        {
            var target = new GameObject("Target");
            target.transform.position = position;
            target.AddComponent<BoxCollider>().size = size;
            if (withBody) target.AddComponent<Rigidbody>().isKinematic = true;
            return target.AddComponent<Damagable>();
        }

        /// <summary>Another player in the scene (the dummy the spawner made).</summary>
        protected static Player OtherPlayer(Player player) => Object.FindObjectsOfType<Player>().First(p => p != player);

        /// <summary>A second, uncontrolled player from the dummy prefab, standing in front of the player.</summary>
        protected static Player Teammate(Player player, float distance)
        {
            Vector3 at = player.m_hip.transform.position + player.xRot.forward * distance + Vector3.down;
            GameObject mate = Object.Instantiate(Object.FindObjectOfType<PlayerDummySpawner>().player, at, Quaternion.identity);
            Frames(1);
            return mate.GetComponent<Player>();
        }

        /// <summary>The ground touching the player's feet, as the engine reports a contact.</summary>
        protected static void TouchGround(Player player)
        {
            Collider ground = GameObject.Find("Ground").GetComponent<Collider>();
            foreach (CollisionChecker foot in player.GetComponentsInChildren<CollisionChecker>())
            {
                var contact = new ContactPoint(foot.transform.position, Vector3.up);
                Engine.CallMessage(foot, "OnCollisionEnter", new Collision(ground, Vector3.down, Vector3.up, contact));
            }
        }

        /// <summary>Turns the player's view (yaw pivot and pitch look) at a point.</summary>
        protected static void Aim(Player player, Vector3 point)
        {
            Vector3 direction = point - player.m_playerCamera.transform.position;
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            player.xRot.rotation = Quaternion.LookRotation(flat);
            player.yRot.GetComponent<TABG.MouseYLook>().rotation = -(float)System.Math.Atan2(direction.y, flat.magnitude) * Mathf.Rad2Deg;
        }

        protected static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.RunFrame();
        }

        protected void AssertNoExceptions() => Assert.True(m_Exceptions.Count == 0, string.Join("\n", m_Exceptions));
    }
}
