// The match scenes the menu's connector loads once it has joined a room: scene 1 (Battle Royale), the
// Brawl arenas of BrawlSceneDatabase, "DevTest" (Test), "TABG_CS" (Bomb) and "Deception_Network".
// Each holds the options and update managers, the match's network object, the PhotonServerHandler with
// the player prefab it spawns players from, the drop pickups its Awake reads and the prefabs and
// material its events use (MatchPrefabs: ring, drop vehicle, spell drop, planted bomb, blast, spectator screen)
// (its Awake takes over the connector's client and creates the ClientGameHandler and the update
// queue; its Start asks the server for the world state), the players' spawn hook that the round
// modes' spawn hooks and the knowledge blessing follow (GM_SpawnPlayerAction), the player actions'
// edge keeper (HaxInput), the world's marker pins (MarkerHandler, found by the client's game handler)
// and the in-game menu:
// Escape opens the escape screen (Resume, Options, Leave, which leaves the match for the menu). The
// players (with the HUD on the local player's InventoryUI) and the loot come from the server's events;
// the world itself is not part of these scenes: a flat ground where the server's join places the
// players stands in for it.
using Landfall.Network;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class MatchScenes
    {
        public const string BattleRoyale = "BattleRoyale";

        public static void Register()
        {
            SceneManager.RegisterScene(1, BattleRoyale, Build);
            string[] named = { "DevTest", "TABG_CS", "Deception_Network" };
            int index = 2;
            foreach (string scene in named) SceneManager.RegisterScene(index++, scene, Build);
            foreach (string scene in Databases.BrawlScenes) SceneManager.RegisterScene(index++, scene, Build);
        }

        private static void Build()
        {
            new GameObject("Options").AddComponent<OptionsHolder>().post = ScriptableObject.CreateInstance<UnityEngine.PostProcessing.PostProcessingProfile>();
            new GameObject("ManagedUpdateHandler").AddComponent<ManagedUpdateHandler>();
            new GameObject("ManagedFixedUpdateHandler").AddComponent<ManagedFixedUpdateHandler>();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            Scenes.Ground();
            InventoryUiPrefab.Markers();
            new GameObject("SpawnPlayerAction").AddComponent<GM_SpawnPlayerAction>();
            var handler = new GameObject("ServerHandler").AddComponent<PhotonServerHandler>();
            Fields.Set(handler, "m_PlayerObject", PlayerPrefab.Build(InventoryUiPrefab.Build()));
            LootDatabase loot = LootDatabase.Instance;
            Fields.Set(handler, "m_SoulDrop", loot.GetDataEntry(LootPrefabs.Soul).pickup);
            Fields.Set(handler, "m_BombDrop", loot.GetDataEntry(LootPrefabs.Bomb).pickup);
            Fields.Set(handler, "m_TheRing", MatchPrefabs.Ring());
            Fields.Set(handler, "m_Plane", MatchPrefabs.Plane());
            Fields.Set(handler, "m_SpellDrop", MatchPrefabs.SpellDrop());
            Fields.Set(handler, "m_BombPlantedDrop", MatchPrefabs.PlantedBomb());
            Fields.Set(handler, "m_BombExplosion", MatchPrefabs.BombExplosion());
            Fields.Set(handler, "m_SpectatorScreen", MatchPrefabs.SpectatorScreen());
            Fields.Set(handler, "m_enemyMaterial", Ui.Material("Enemy"));
            if (SceneManager.GetActiveScene().name == BattleRoyale) BattleRoyaleScene.Build(handler.PlayerObject);
            if (SceneManager.GetActiveScene().name == BattleRoyale) CursePrefabs.BuildAltar();
            ModeScenes.Build(SceneManager.GetActiveScene().name);

            GameObject menu = new GameObject("GameMenu");
            menu.AddComponent<MenuState>();
            var transitions = menu.AddComponent<MenuTransitions>();
            menu.AddComponent<HaxInput>();
            Transform canvas = Ui.Object(null, "Canvas").transform;
            GameObject escape = Ui.Object(canvas, "EscapePanel", false);
            Scenes.Wire(Ui.Button(escape.transform, "Resume"), transitions.GoToMain);
            Scenes.Wire(Ui.Button(escape.transform, "Options"), transitions.GoToOptions);
            Scenes.Wire(Ui.Button(escape.transform, "Leave"), () => handler.Disconnect(true));
            menu.AddComponent<TransitionEscape>().obj = escape;
            menu.AddComponent<TransitionOptions>().obj = MainMenuScene.BuildOptions(canvas, transitions);
        }
    }
}
