// Scene 0, the main menu, as its scene file would hold it: the kept canvas with the message box, the
// menu's managers and screens, the turning intro world with the squad's characters and the menu UI,
// and the network connector. This file builds the frame of the scene, its presentation and its
// navigation; the options, profile and connection, character and stock-market parts have files of
// their own. Objects are created in the order their Awake and Start must run.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class MainMenuScene
    {
        public static void Build()
        {
            BuildGlobalCanvas();
            new GameObject("CursorManager").AddComponent<CursorManager>();
            new GameObject("AntiCheat").AddComponent<ACDeinitialize>();

            GameObject menu = Ui.Plain(null, "Menu");
            menu.AddComponent<MenuState>();
            var transitions = menu.AddComponent<MenuTransitions>();
            Fields.Set(transitions, "m_isMainMenu", true);
            var reload = menu.AddComponent<ReloadScene>();
            menu.AddComponent<MenuClock>();
            menu.AddComponent<OptionsHolder>();
            menu.AddComponent<PDSOptions>();
            menu.AddComponent<HaxInput>();

            Transform canvas = Ui.Object(null, "Canvas").transform;
            NotificationHandler notifications = Ui.Add<NotificationHandler>(canvas, "Notifications");
            notifications.notificationObject = Prefabs.Notification();
            Ui.Add<MessageOfTheDayHandler>(canvas, "MessageOfTheDay");
            Ui.Text(canvas.Find("MessageOfTheDay"), "MOTD");
            BuildProfile(canvas);
            BuildMatchmakingWait(canvas, reload);
            GameObject options = BuildOptions(canvas, transitions);
            GameObject invite = BuildInvite(canvas, transitions);
            BuildCatchPhrases(canvas);

            MenuCamSequence intro = BuildIntroWorld(out Transform world);
            CharacterGearHandler character = BuildSquad(world);
            BuildCharacterMenus(world, character);
            Transform mainPanel = BuildMenuUi(world, transitions, reload);
            BuildLockedOut(canvas, intro);
            BuildConnector(mainPanel, character);
            BuildStockMarket(canvas, mainPanel);

            menu.AddComponent<TransitionMain>().obj = mainPanel.gameObject;
            menu.AddComponent<TransitionOptions>().obj = options;
            menu.AddComponent<TransitionInvite>().obj = invite;
        }

        /// <summary>The canvas kept across scenes, with the message box that shows one queued message at a time.</summary>
        private static void BuildGlobalCanvas()
        {
            GameObject global = Ui.Object(null, "GlobalCanvas");
            Transform box = Ui.Object(global.transform, "MessageBox").transform;
            box.gameObject.AddComponent<CanvasGroup>();
            UIMessageBox messageBox = box.gameObject.AddComponent<UIMessageBox>();
            Fields.Set(messageBox, "m_textBox", Ui.Text(box, "Message"));
            Fields.Set(messageBox, "m_Button", Ui.Button(box, "OK"));
            global.AddComponent<GlobalCanvasSingleton>();
        }

        /// <summary>The turning intro world: the camera's rumble, the logo that appears and the
        /// background that dissolves along their curves, the sound, and the mark whose distance
        /// speeds the intro up.</summary>
        private static MenuCamSequence BuildIntroWorld(out Transform world)
        {
            GameObject root = Ui.Plain(null, "MenuWorld");
            world = root.transform;
            var intro = root.AddComponent<MenuCamSequence>();
            intro.perlinCurve = Ui.Curve(0f, 1f, 1f, 0f);
            intro.rumbleCurve = Ui.Curve(0f, 0f, 2f, 10f, 4f, 0f);
            intro.glowCurve = Ui.Curve(0f, 0f, 1f, 2f, 3f, 1f);
            intro.slowDownCurve = Ui.Curve(0f, 0.1f, 1f, 1f);
            intro.rumble = Ui.Plain(world, "CameraRig", new Vector3(0f, 1.5f, -4f)).AddComponent<Rumble>();
            intro.rumble.x = intro.rumble.y = true;
            intro.distanceTarget = Ui.Plain(world, "DistanceTarget", new Vector3(0f, 0f, 12f)).transform;
            GameObject logo = Ui.Plain(world, "Logo", new Vector3(0f, 3f, 0f));
            intro.logo = logo.AddComponent<MeshRenderer>();
            intro.logo.sharedMaterial = Ui.Material("Logo");
            var logoAnimation = logo.AddComponent<CodeAnimationTABG>();
            logoAnimation.curve = Ui.Curve(0f, 0f, 0.2f, 0.3f, 0.4f, 0f);
            logoAnimation.playOnAwake = true;
            logo.SetActive(false);
            intro.background = Ui.Plain(world, "Background", new Vector3(0f, 0f, 20f)).AddComponent<MeshRenderer>();
            intro.background.sharedMaterial = Ui.Material("Background");
            intro.aaahSource = root.AddComponent<AudioSource>();
            intro.aaahSource.volume = 0f;
            return intro;
        }

        /// <summary>The menu's own UI in the intro world, faded in by EnableUIAfterTime (Escape skips):
        /// the main screen with its buttons, the connector's controls and the game-mode selector.</summary>
        private static Transform BuildMenuUi(Transform world, MenuTransitions transitions, ReloadScene reload)
        {
            GameObject menuUi = Ui.Object(world, "MenuUI");
            menuUi.AddComponent<EnableUIAfterTime>();
            menuUi.AddComponent<InputEvent>().keyCode = KeyCode.None;
            Transform main = Ui.Object(menuUi.transform, "MainPanel").transform;
            Scenes.Wire(Ui.Button(main, "Options"), transitions.GoToOptions);
            Scenes.Wire(Ui.Button(main, "Invite"), transitions.GoToInvite);
            Scenes.Wire(Ui.Button(main, "ReloadMenu"), reload.Reload);
            GoToScene sandbox = Ui.Button(main, "Sandbox").gameObject.AddComponent<GoToScene>();
            sandbox.sceneName = Scenes.Sandbox;
            sandbox.goOffline = true;
            Scenes.Wire(sandbox.GetComponent<Button>(), sandbox.GoToSceneByName);
            Button quit = Ui.Button(main, "Quit");
            Scenes.Wire(quit, quit.gameObject.AddComponent<QuitGame>().Quit);
            return main;
        }

        /// <summary>The doors a lost or won match leaves the menu closed behind, opened after a while.</summary>
        private static void BuildLockedOut(Transform canvas, MenuCamSequence intro)
        {
            var lockedOut = Ui.Add<MainMenuLockedOut>(canvas, "LockedOut");
            lockedOut.m_introEffect = intro;
            lockedOut.m_prefDeathDoors = Prefabs.LockedOutDoors("DeathDoors");
            lockedOut.m_prefWinDoors = Prefabs.LockedOutDoors("WinDoors");
        }
    }
}
