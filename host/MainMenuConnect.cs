// The main menu's profile and connection parts: the profile bar with its level, XP and colour
// picker; the region and matchmaking controls of the PhotonServerConnector with the game-mode
// selector and the start button; the matchmaking wait screen; the squad lobby's invite screen.
// The connector creates its client and the Steam squad lobby itself.
using Landfall.Network;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class MainMenuScene
    {
        /// <summary>The profile bar. Built before the connector, so that its Start asks to be told the
        /// player's name before the connector's Start tells it.</summary>
        private static void BuildProfile(Transform canvas)
        {
            var profile = Ui.Add<LevelProgressionUI>(canvas, "Profile");
            Transform bar = profile.transform;
            profile.xpCurve = Ui.Curve(0f, 0f, 1f, 1f);
            profile.levelUpCurve = Ui.Curve(0f, 0f, 1f, 1f);
            profile.nameText = Ui.Text(bar, "PlayerName");
            profile.levelText = Ui.Text(bar, "Level");
            profile.barImage = Ui.Image(bar, "XPBar");
            profile.shake = profile.barImage.gameObject.AddComponent<ScaleShake>();
            profile.burstImg = Ui.Image(bar, "Burst");
            Ui.Object(bar, "LevelUp").AddComponent<Animator>();

            // One colour button per colour of the colour database, in its order (the sibling index
            // is the colour); locked until the picker opens and unlocks those of the player's level.
            GameObject picker = Ui.Object(bar, "ColourPicker");
            profile.colorPicker = picker.AddComponent<CurveAnimation>();
            for (int i = 0; i < TABGColourDatabase.Instance.GetColours().Length; i++)
            {
                Button colour = Ui.Button(picker.transform, "Colour" + i);
                colour.interactable = false;
                Scenes.Wire(colour, colour.gameObject.AddComponent<LevelProgressionUIButton>().Click);
            }
            Scenes.Wire(Ui.Button(bar, "Colours"), profile.OpenColorPicker);
            Scenes.Wire(Ui.Button(bar, "CloseColours"), profile.CloseColorPicker);
        }

        /// <summary>The screen shown while matchmaking: its text, and Cancel, which reloads the menu.</summary>
        private static void BuildMatchmakingWait(Transform canvas, ReloadScene reload)
        {
            GameObject wait = Ui.Object(canvas, "Matchmaking");
            Transform holder = Ui.Object(wait.transform, "Holder").transform;
            Ui.Text(holder, "MatchmakingText");
            Ui.Button(holder, "Cancel");
            wait.AddComponent<WaitingForMatchmakingUIHandler>();
        }

        /// <summary>The invite screen: friends playing the game, each with an Invite button.</summary>
        private static GameObject BuildInvite(Transform canvas, MenuTransitions transitions)
        {
            GameObject panel = Ui.Object(canvas, "InvitePanel", false);
            var invite = panel.AddComponent<InviteHandler>();
            Transform grid = Ui.Object(panel.transform, "Friends").transform;
            GameObject cell = Ui.Object(panel.transform, "FriendCell", false);
            Ui.Text(cell.transform, "FriendName");
            Ui.Button(cell.transform, "InviteFriend");
            Fields.Set(invite, "m_Grid", grid);
            Fields.Set(invite, "m_CellPrefab", cell);
            Scenes.Wire(Ui.Button(panel.transform, "CloseInvite"), transitions.GoToMain);
            return panel;
        }

        /// <summary>The connector with every control it is given: start button, region and match-mode
        /// dropdowns, squad fill toggle, status texts, the game-mode selector, the private-game and
        /// debug connect controls (hidden), and the local character whose gear it sends.</summary>
        private static void BuildConnector(Transform main, CharacterGearHandler character)
        {
            Button start = Ui.Button(main, "Ready");
            Ui.Image(start.transform, "ReadyImage").enabled = false;
            Ui.Add<CodeAnimationTABG>(start.transform, "ReadyAnimation").curve = Ui.Curve(0f, 0f, 0.1f, 0.2f, 0.2f, 0f);
            Button leaveGroup = Ui.Button(main, "LeaveGroup");
            TMP_Dropdown region = Ui.Dropdown(main, "Region");
            TMP_Dropdown matchMode = Ui.Dropdown(main, "MatchMode");
            Toggle fillSquad = Ui.Toggle(main, "FillSquad", true);
            TextMeshProUGUI regionStatus = Ui.Text(main, "RegionStatus");
            TextMeshProUGUI lobby = Ui.Text(main, "PlayersInLobby");

            GameObject modes = Ui.Object(main, "GameModes", false);
            Transform grid = Ui.Object(modes.transform, "Grid").transform;
            foreach (GameMode mode in new[] { GameMode.BattleRoyale, GameMode.Brawl, GameMode.Bomb, GameMode.Deception })
            {
                Ui.Button(grid, mode.ToString());
            }

            Transform privateGame = Ui.Object(main, "PrivateGame", false).transform;
            Button hostPrivate = Ui.Button(privateGame, "HostPrivate");
            Button joinPrivate = Ui.Button(privateGame, "JoinPrivate");
            Button searchPrivate = Ui.Button(privateGame, "SearchPrivate");
            Button privateBack = Ui.Button(privateGame, "PrivateBack");
            TMP_InputField privateCode = Ui.InputField(Ui.Object(privateGame, "PrivateCodePanel").transform, "PrivateCode");

            Transform debugConnect = Ui.Object(main, "DebugConnect", false).transform;
            Button connect = Ui.Button(debugConnect, "Connect");
            Button connectEurope = Ui.Button(debugConnect, "ConnectEurope");
            Button connectLocal = Ui.Button(debugConnect, "ConnectLocal");
            InputField ipAddress = Ui.Add<InputField>(debugConnect, "IPAddress");

            var connector = Ui.Plain(null, "Network").AddComponent<PhotonServerConnector>();
            Fields.Set(connector, "m_ConnectButton", connect);
            Fields.Set(connector, "m_ConnectEuropeButton", connectEurope);
            Fields.Set(connector, "m_ConnectLocalButton", connectLocal);
            Fields.Set(connector, "m_StartButton", start);
            Fields.Set(connector, "m_LeaveGroupButton", leaveGroup);
            Fields.Set(connector, "m_HostPrivateGameButton", hostPrivate);
            Fields.Set(connector, "m_JoinPrivateGameButton", joinPrivate);
            Fields.Set(connector, "m_SearchPrivateGameButton", searchPrivate);
            Fields.Set(connector, "m_PrivateGameBackButton", privateBack);
            Fields.Set(connector, "m_RegionDropdown", region);
            Fields.Set(connector, "m_MatchModeDropdown", matchMode);
            Fields.Set(connector, "m_IPAddressField", ipAddress);
            Fields.Set(connector, "m_PrivateGameCodeInput", privateCode);
            Fields.Set(connector, "m_PlayersInLobbyText", lobby);
            Fields.Set(connector, "m_NumberOfPlayersOnRegionText", regionStatus);
            Fields.Set(connector, "m_LocalPlayerGear", character);
            Fields.Set(connector, "m_GameModeSelectorObject", modes);
            Fields.Set(connector, "m_FillUpSquadToggle", fillSquad);
        }
    }
}
