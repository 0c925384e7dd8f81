// The match scenes the menu's connector loads once it has joined a room: scene 1 (Battle Royale), the
// Brawl arenas of BrawlSceneDatabase, "DevTest" (Test), "TABG_CS" (Bomb) and "Deception_Network".
// Each holds the match's network object, the PhotonServerHandler with the drop pickups its Awake reads
// (its Awake takes over the connector's client and creates the ClientGameHandler and the update
// queue; its Start asks the server for the world state), the player actions' edge keeper (HaxInput),
// and the in-game menu: Escape opens the escape screen (Resume, Options, Leave, which leaves the
// match for the menu). The world, the players, the HUD and the loot that the server's events would
// then spawn are not part of these scenes.
using Landfall.Network;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class MatchScenes
    {
        public const string BattleRoyale = "BattleRoyale";

        /// <summary>The loot indexes of the soul and bomb drops; no loot database ships with the
        /// host, so they name no loot entry.</summary>
        private const int SoulItemIndex = 1000, BombItemIndex = 1001;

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
            var handler = new GameObject("ServerHandler").AddComponent<PhotonServerHandler>();
            Fields.Set(handler, "m_SoulDrop", Prefabs.Pickup("SoulDrop", SoulItemIndex));
            Fields.Set(handler, "m_BombDrop", Prefabs.Pickup("BombDrop", BombItemIndex));

            GameObject menu = new GameObject("GameMenu");
            menu.AddComponent<MenuState>();
            var transitions = menu.AddComponent<MenuTransitions>();
            menu.AddComponent<InGameMenuTransitions>();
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
