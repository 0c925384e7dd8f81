// Loot and its databases: weighted loot tables, the brawl arena's loot choice shared by its copies,
// area loot spots on the ground, match modifiers by rarity, and the server's loot spawned from the item
// database in a match.
using System.Collections.Generic;
using System.Linq;
using Host;
using Landfall.Network;
using TABGPhoton.Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Loot presets here are built from plain prefabs, and each test seeds Random so the weighted
    /// draws repeat.
    /// </summary>
    public class LootTests : MatchTest
    {
        private static GameObject Prefab(string name)
        {
            // The flag is set only while the prefab is built and cleared before it is returned.
            Engine.BuildingAssets = true;
            var prefab = new GameObject(name);
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<Pickup>();
            Engine.BuildingAssets = false;
            return prefab;
        }

        /// <summary>
        /// Each (name, weight) pair becomes one bundle with that spawn rate holding a single prefab
        /// of that name in quantity 1; no pairs give an empty loot list.
        /// </summary>
        private static LootPreset Preset(params (string loot, float weight)[] bundles)
        {
            var preset = ScriptableObject.CreateInstance<LootPreset>();
            preset.loot = bundles.Select(b => new LootDropWrapper(null)
            {
                lootName = b.loot,
                spawnRate = b.weight,
                m_loot = new[] { new Loot { loot = Prefab(b.loot), quanitity = 1 } }
            }).ToList();
            return preset;
        }

        [Fact]
        public void ALootTableDrawsEachBundleInProportionToItsWeight()
        {
            Random.InitState(7);
            // A weight of 0 means the rifle is never drawn.
            LootPreset onlyFirst = Preset(("Pistol", 1f), ("Rifle", 0f));
            LootPreset quarter = Preset(("Pistol", 1f), ("Rifle", 3f));
            LootPreset empty = Preset();

            int rifles = 0;
            for (int i = 0; i < 4000; i++)
            {
                Assert.Equal("Pistol", onlyFirst.GetWeaponToSpawn()[0].loot.name);
                if (quarter.GetWeaponToSpawn()[0].loot.name == "Rifle") rifles++;
            }

            // Rifle weight 3 of a total 4 gives an expected 3000 of 4000 draws; the range allows
            // ±200.
            Assert.InRange(rifles, 2800, 3200);
            // A preset with no bundles gives an empty array.
            Assert.Empty(empty.GetWeaponToSpawn());
        }

        [Fact]
        public void TheArenaDecidesEachSpotsLootOnceAndItsSpawnedCopiesGetTheSameLoot()
        {
            Random.InitState(3);
            var zone = new GameObject("Zone").transform;
            // Builds a parent under the zone with High and Low groups of three LootTAGs each;
            // GetComponentsInChildren walks them depth first, so the first three tags found are
            // High.
            Transform Spots(string name)
            {
                var parent = new GameObject(name).transform;
                parent.SetParent(zone);
                foreach (string tier in new[] { "High", "Low" })
                {
                    var group = new GameObject(tier).transform;
                    group.SetParent(parent);
                    for (int i = 0; i < 3; i++)
                    {
                        new GameObject(tier + i).AddComponent<LootTAG>().transform.SetParent(group);
                    }
                }
                return parent;
            }
            Transform team = Spots("TeamLoot");
            Transform solo = Spots("SoloLoot");
            // The solo spots are inactive; their tags, searched with inactive ones included, must
            // keep no preset.
            solo.gameObject.SetActive(false);
            // The copy is built the same way but never handed to the selector.
            Transform copy = Spots("SpawnedHouse");
            var selector = Make<BrawlLootSelector>("Selector");
            selector.teamLootParent = team;
            selector.soloLootParent = solo;
            LootPreset high = Preset(("Rifle", 1f), ("Shotgun", 1f), ("Sniper", 1f));
            LootPreset low = Preset(("Bandage", 1f), ("Pistol", 1f));
            selector.lootPresets = new[] { new BrawlLootPreset { highLoots = high, lowLoots = low } };

            selector.Init();

            LootTAG[] decided = team.GetComponentsInChildren<LootTAG>();
            LootTAG[] copied = copy.GetComponentsInChildren<LootTAG>();
            Assert.All(decided.Take(3), t => Assert.Same(high, t.lootPreset));
            Assert.All(decided.Skip(3), t => Assert.Same(low, t.lootPreset));
            for (int i = 0; i < decided.Length; i++)
            {
                Loot[] loot = decided[i].GetLoot();
                // The same array comes back on every call, so the loot is decided once, and the
                // copy's tag at the same position returns that same array.
                Assert.Same(loot, decided[i].GetLoot());
                Assert.Same(loot, copied[i].GetLoot());
            }
            Assert.All(solo.GetComponentsInChildren<LootTAG>(true), t => Assert.Null(t.lootPreset));
        }

        [Fact]
        public void AnAreaScattersItsLootSpotsOnOpenGroundAndNoneOnIgnoredGround()
        {
            Random.InitState(11);
            var ground = new GameObject("Ground").AddComponent<BoxCollider>();
            // A 100 × 2 × 100 box centred at y = −1 has its top face at y = 0, where every spot
            // must land.
            ground.size = new Vector3(100f, 2f, 100f);
            ground.transform.position = new Vector3(0f, -1f, 0f);
            var area = Make<LootArea>("Area");
            area.transform.position = new Vector3(5f, 20f, 5f);
            area.spawns = 6;
            area.radius = 10f;
            var spots = new GameObject("Spots").transform;

            area.Go(spots);

            Assert.Equal(6, spots.childCount);
            foreach (Transform spot in spots)
            {
                Assert.NotNull(spot.GetComponent<LootTagPos>());
                Assert.Equal(0f, spot.position.y, 3);
                // Each spot is within 10 m of the area's centre (5, 5) on x and z.
                Assert.True(new Vector2(spot.position.x - 5f, spot.position.z - 5f).magnitude <= 10f);
            }

            // Once the ground is moved to layer 21, no spot is placed.
            ground.gameObject.layer = 21;
            var none = new GameObject("None").transform;
            area.Go(none);
            Assert.Equal(0, none.childCount);
        }

        [Fact]
        public void ANewMatchModifierIsAlmostAlwaysCommonAndNoneComesFromAnEmptyList()
        {
            Random.InitState(5);
            var modifiers = ScriptableObject.CreateInstance<TABGLootPresetDatabase>();
            MatchModifier common = new MatchModifier { Index = 0, Rarity = Curse.Rarity.Common };
            MatchModifier rare = new MatchModifier { Index = 1, Rarity = Curse.Rarity.Rare };
            MatchModifier legendary = new MatchModifier { Index = 2, Rarity = Curse.Rarity.Legendary };
            // The private list holds rare, legendary, common in that order.
            Fields.Set(modifiers, "m_MatchModifiers", new[] { rare, legendary, common });
            // Registering the database makes TABGLootPresetDatabase.Instance return it.
            Resources.Register("TABGLootPresetDatabase", modifiers);

            var drawn = new List<MatchModifier>();
            for (int i = 0; i < 2000; i++) drawn.Add(TABGLootPresetDatabase.Instance.GetNewMatchModifier());

            // At least 1980 of 2000 draws must be common, and none may be null.
            Assert.InRange(drawn.Count(m => m == common), 1980, 2000);
            Assert.DoesNotContain(null, drawn);
            // GetMatchModifier goes by list position, not by Index: position 1 is legendary, whose
            // Index is 2, and position 3 is past the end.
            Assert.Same(legendary, modifiers.GetMatchModifier(1));
            Assert.Null(modifiers.GetMatchModifier(3));
            Fields.Set(modifiers, "m_MatchModifiers", new MatchModifier[0]);
            // An empty list gives no modifier.
            Assert.Null(modifiers.GetNewMatchModifier());
        }

        [Fact]
        public void TheServersLootDropsSpawnFromTheItemDatabaseAndARepeatedNetworkIndexReplacesTheOld()
        {
            JoinMatch(() => { });

            // Each drop writes position x, y, z, then the item index, then the network index, in
            // that order.
            void Drop(Vector3 at, int item, int networkIndex) => Send(EventCode.LootDrop, w =>
            {
                w.Write(at.x);
                w.Write(at.y);
                w.Write(at.z);
                w.Write(item);
                w.Write(networkIndex);
            });
            Drop(new Vector3(1f, 2f, 3f), Host.LootPrefabs.Rifle, 100);
            Drop(new Vector3(5f, 2f, 3f), Host.LootPrefabs.Bandage, 101);
            // The third drop reuses network index 100, so it replaces the rifle: two pickups
            // remain, and 100 is now a bandage at (7, 2, 3).
            Drop(new Vector3(7f, 2f, 3f), Host.LootPrefabs.Bandage, 100);
            // One frame lets the sent drops be handled.
            Engine.RunFrame();

            Pickup[] spawned = Object.FindObjectsOfType<Pickup>();
            Assert.Equal(2, spawned.Length);
            Pickup replaced = spawned.Single(p => p.NetworkIndex == 100);
            Assert.Equal(Host.LootPrefabs.Bandage, replaced.m_itemIndex);
            Assert.Equal(new Vector3(7f, 2f, 3f), replaced.transform.position);
            // Loot spawned from the server's drop has a kinematic rigidbody.
            Assert.True(replaced.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(new Vector3(5f, 2f, 3f), spawned.Single(p => p.NetworkIndex == 101).transform.position);
        }
    }
}
