// An offline training scene: the update managers, a ground, the marker pins, the local player from the
// player prefab (its HasControl set, so it initialises itself as the local player), a few weapons and
// ammo lying in front of it and a car parked beside it.
using UnityEngine;

namespace Host
{
    public static class OfflineScene
    {
        /// <summary>Builds the scene; registers the in-match resources first if nobody has.</summary>
        public static void Build()
        {
            if (Resources.Load("Loot Database") == null) GameResources.Register();
            new GameObject("HaxInput").AddComponent<HaxInput>();
            new GameObject("Options").AddComponent<OptionsHolder>().post = ScriptableObject.CreateInstance<UnityEngine.PostProcessing.PostProcessingProfile>();
            new GameObject("ManagedUpdateHandler").AddComponent<ManagedUpdateHandler>();
            new GameObject("ManagedFixedUpdateHandler").AddComponent<ManagedFixedUpdateHandler>();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            Scenes.Ground();
            InventoryUiPrefab.Markers();

            GameObject prefab = PlayerPrefab.Build(InventoryUiPrefab.Build());
            Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);

            var dummies = new GameObject("DummySpawner").AddComponent<PlayerDummySpawner>();
            dummies.transform.position = new Vector3(0f, 0f, 10f);
            dummies.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            dummies.insideSpawn = true;
            dummies.player = PlayerPrefab.BuildDummy();

            LootDatabase loot = LootDatabase.Instance;
            Spawn(loot, LootPrefabs.Rifle, new Vector3(0f, 0.2f, 2f));
            Spawn(loot, LootPrefabs.RifleAmmo, new Vector3(1f, 0.2f, 2f));
            Object.Instantiate(CarPrefab.Build(), new Vector3(-3f, 1f, 2.5f), Quaternion.identity);
        }

        /// <summary>Puts a loot item into the scene as a world pickup at rest.</summary>
        public static Pickup Spawn(LootDatabase loot, int index, Vector3 position)
        {
            GameObject item = Object.Instantiate(loot.GetDataEntry(index).prefab, position, Quaternion.identity);
            item.GetComponent<Rigidbody>().isKinematic = true;
            return item.GetComponent<Pickup>();
        }
    }
}
