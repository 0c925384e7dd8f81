// What the round modes' scenes hold besides the match's own objects (MatchScenes), with blank art: in
// each of them (Bomb "TABG_CS", the Brawl arenas, "Deception_Network") the round timer the server's
// states set (GM_Timer, shown on RoundTimer), the team scoreboard that Q shows, the hooks of those
// states (GM_*: a text each, ROUND WON, MATCH LOST, ...; an outcome text replaces the one before it)
// and of the spawns (the local player's knife, the head's multiplier, ammo with each rifle); in the
// bomb scene the money (GM_Money on MoneyText), the buy menu that B opens (a buy button for the
// rifle) and a bomb site 8 m in front of the spawn; in the Brawl arenas the team points (GM_PointCounter on BluePoints / RedPoints and the
// round board), the team and solo walls, the two teams' spawn houses with the doors the server opens,
// and the podium with the battle camera that the end of the match goes to.
using System.Collections.Generic;
using Landfall.Network;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static class ModeScenes
    {
        /// <summary>Adds the parts of the named scene's mode; the other match scenes get none.</summary>
        public static void Build(string scene)
        {
            bool brawl = System.Array.IndexOf(Databases.BrawlScenes, scene) >= 0;
            if (!brawl && scene != "TABG_CS" && scene != "Deception_Network") return;
            Transform hud = Ui.Object(null, "ModeHud").transform;
            Ui.Plain(null, "Timer").AddComponent<GM_Timer>().testsToUpdate.Add(Ui.Text(hud, "RoundTimer"));
            BuildScoreboard(hud);
            BuildHooks(hud, scene == "TABG_CS");
            BuildSpawnHooks();
            if (scene == "TABG_CS") BuildBomb(hud);
            if (brawl) BuildBrawl(hud);
        }

        /// <summary>The scoreboard: a box for each team (its name and kills) with a row for each player.</summary>
        private static void BuildScoreboard(Transform hud)
        {
            var board = Ui.Add<ScoreboardUIHandler>(hud, "Scoreboard");
            GameObject panel = Ui.Object(board.transform, "ScoreboardPanel");
            Fields.Set(board, "m_ScoreBoardObject", panel);
            Fields.Set(board, "m_BoxGridObject", Ui.Add<UnityEngine.UI.VerticalLayoutGroup>(panel.transform, "Teams").transform);
            Fields.Set(board, "m_GoalText", Ui.Text(panel.transform, "Goal"));
            Fields.Set(board, "m_FriendlyColor", Color.green);
            Fields.Set(board, "m_EnemyColor", Color.red);
            Fields.Set(board, "m_TeamBoxCell", Prefabs.Asset(() =>
            {
                var team = Ui.Image(null, "TeamBox").gameObject.AddComponent<TeamStandingScoreboardUIHandler>();
                Fields.Set(team, "m_TeamNameText", Ui.Text(team.transform, "TeamName"));
                Fields.Set(team, "m_KillsPerTeamText", Ui.Text(team.transform, "TeamKills"));
                Fields.Set(team, "m_PlayerCell", Prefabs.Asset(() =>
                {
                    var row = Ui.Image(null, "PlayerRow").gameObject.AddComponent<PlayerStandingScoreboardHandler>();
                    Fields.Set(row, "m_PlayerNameText", Ui.Text(row.transform, "Name"));
                    Fields.Set(row, "m_PlayerStatsText", Ui.Text(row.transform, "Stats"));
                    return row.gameObject;
                }));
                return team.gameObject;
            }));
        }

        /// <summary>The hooks the server's states fire (GM_*): each switches on a text that names what
        /// happened (an outcome, a round's or the match's, hides the outcome before it); the custom events
        /// are the lobby's and, in the bomb scene, the plant's.</summary>
        private static void BuildHooks(Transform hud, bool bomb)
        {
            GameObject hooks = Ui.Plain(null, "Hooks");
            var outcomes = new List<GameObject>();
            hooks.AddComponent<GM_RoundStart>().unityEvent = Shows(hud, "RoundStart", "NEW ROUND");
            hooks.AddComponent<GM_ActionStart>().unityEvent = Shows(hud, "ActionStart", "ROUND STARTED");
            hooks.AddComponent<GM_WinRound>().unityEvent = Shows(hud, "RoundWon", "ROUND WON", outcomes);
            hooks.AddComponent<GM_LoseRound>().unityEvent = Shows(hud, "RoundLost", "ROUND LOST", outcomes);
            hooks.AddComponent<GM_WinGame>().unityEvent = Shows(hud, "MatchWon", "MATCH WON", outcomes);
            hooks.AddComponent<GM_LoseGame>().unityEvent = Shows(hud, "MatchLost", "MATCH LOST", outcomes);
            var custom = new List<GM_CustomEventInstance> { new GM_CustomEventInstance { eventTag = "EnterLobby", unityEvent = Shows(hud, "Lobby", "IN THE LOBBY") } };
            if (bomb) custom.Add(new GM_CustomEventInstance { eventTag = "Plant", unityEvent = Shows(hud, "Planted", "BOMB PLANTED") });
            hooks.AddComponent<GM_CustomEvent>().events = custom.ToArray();
        }

        /// <summary>An event that switches on a hidden text; one of a group (replaces) first hides the group's others.</summary>
        private static UnityEvent Shows(Transform hud, string name, string text, List<GameObject> replaces = null)
        {
            GameObject label = Ui.Text(hud, name, text).gameObject;
            label.SetActive(false);
            replaces?.Add(label);
            var shows = new UnityEvent();
            shows.AddListener(() =>
            {
                replaces?.ForEach(other => other.SetActive(false));
                label.SetActive(true);
            });
            return shows;
        }

        /// <summary>The spawns' hooks: the local player's loadout (a knife), the head's multiplier on each
        /// player, and the spawned guns' hooks beside the GM_SpawnWeaponAction that fires them (60 rounds of
        /// ammo and the sight with each rifle).</summary>
        private static void BuildSpawnHooks()
        {
            LootDatabase loot = LootDatabase.Instance;
            GameObject players = Ui.Plain(null, "PlayerSpawnHooks");
            players.AddComponent<GM_PlayerSpawnWithItems>().items = new[] { new Loot { loot = loot.GetDataEntry(LootPrefabs.Knife).pickup.gameObject, quanitity = 1 } };
            players.AddComponent<GM_BodyPartMultiplier>().headMultiplier = 3f;
            GameObject guns = Ui.Plain(null, "WeaponSpawnHooks");
            guns.AddComponent<GM_SpawnWeaponAction>();
            GameObject rifle = loot.GetDataEntry(LootPrefabs.Rifle).pickup.gameObject;
            guns.AddComponent<GM_GiveAmmoForWeapon>().ammoPresets = new[] { new WeaponAmmoPreset { weapon = rifle, ammo = 60 } };
            guns.AddComponent<GM_ExtraWeaponAttachment>().weaponAttachPresets = new[] { new ExtraWeaponAttachmentsPreset { weapon = rifle, attachments = new[] { loot.GetDataEntry(LootPrefabs.Sight).pickup.gameObject } } };
        }

        private static void BuildBomb(Transform hud)
        {
            Ui.Plain(null, "Money").AddComponent<GM_Money>();
            Ui.Text(hud, "MoneyText").gameObject.AddComponent<GM_MoneyText>();

            GameObject menu = Ui.Plain(null, "BuyMenu");
            menu.AddComponent<CA_BuyMenu>();
            GameObject panel = Ui.Object(Ui.Object(menu.transform, "Canvas").transform, "Panel", false);
            var rifle = Ui.Button(panel.transform, "BuyRifle", "RIFLE $800").gameObject.AddComponent<CA_ItemButton>();
            rifle.item = new CA_ShopItem { item = LootDatabase.Instance.GetDataEntry(LootPrefabs.Rifle).pickup.gameObject, cost = 800, ammo = 60, attachments = new GameObject[0] };
            Scenes.Wire(rifle.GetComponent<UnityEngine.UI.Button>(), rifle.Buy);

            GameObject site = Ui.Plain(null, "BombSite", new Vector3(0f, 1f, 8f));
            var area = site.AddComponent<BoxCollider>();
            area.size = new Vector3(4f, 2f, 4f);
            area.isTrigger = true;
            site.AddComponent<BombSiteInteractable>();
        }

        private static void BuildBrawl(Transform hud)
        {
            var points = Ui.Plain(null, "Points").AddComponent<GM_PointCounter>();
            points.bluePoints = new bool[0];
            points.redPoints = new bool[0];
            points.bluePointCounterTexts.Add(Ui.Text(hud, "BluePoints"));
            points.redPointCounterTexts.Add(Ui.Text(hud, "RedPoints"));
            var board = Ui.Object(hud, "RoundBoard").AddComponent<CA_ScoreboardRoundCounter>();
            board.totalPoints = 5;
            board.playerItem = Prefabs.Asset(() =>
            {
                GameObject round = Ui.Object(null, "Round");
                Ui.Object(round.transform, "Red", false);
                Ui.Object(round.transform, "Blue", false);
                return round;
            });

            GameObject arena = Ui.Plain(null, "Arena");
            var walls = arena.AddComponent<TeamSoloSelectorBrawl>();
            Fields.Set(walls, "m_TeamWalls", Ui.Plain(arena.transform, "TeamWalls"));
            Fields.Set(walls, "m_SoloWalls", Ui.Plain(arena.transform, "SoloWalls"));
            for (int team = 0; team < 2; team++)
            {
                GameObject house = Ui.Plain(null, "SpawnHouse" + team, new Vector3(team == 0 ? -20f : 20f, 0f, 0f));
                Fields.Set(house.AddComponent<BrawlSpawnHouseTag>(), "m_TeamID", team);
                GameObject door = Ui.Plain(house.transform, "Door", new Vector3(0f, 1f, 2f));
                door.AddComponent<MapDoorTAG>();
                var opens = door.AddComponent<CodeAnimationTABG>();
                opens.x = opens.z = false;
                opens.curve = AnimationCurve.Linear(0f, 0f, 1f, -1f);
            }

            GameObject podium = Ui.Plain(null, "Podium", new Vector3(0f, 0f, 40f));
            for (int place = 0; place < 4; place++)
            {
                GameObject step = Ui.Plain(podium.transform, "Place" + (place + 1), new Vector3(place * 2f - 3f, 0f, 0f));
                Ui.Plain(step.transform, "Name", Vector3.up * 3f).AddComponent<TextMeshPro>();
            }
            podium.AddComponent<ScorePodiumHandler>();
            GameObject battle = Ui.Plain(null, "BattleCamera");
            Ui.Plain(battle.transform, "Camera").AddComponent<Camera>();
            GameObject view = Ui.Plain(null, "PodiumView", new Vector3(0f, 2f, 32f));
            Fields.Set(battle.AddComponent<BattleCameraTAG>(), "m_PodiumPosition", view.transform);
        }
    }
}
