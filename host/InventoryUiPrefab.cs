// The InventoryUI prefab the local player instantiates in a match: the inventory canvas (child 0:
// backpack and nearby rows, weapon, throw, gear and blessing slots), the drag canvas (child 1: drop
// areas and the drag image), the in-game HUD ("GameUI": progress bar, kill feedback, key prompt, the
// compass, the match HUD of GameUIHandler, which sits on the root beside InventoryUI: countdown,
// players alive, ring progress, kill feed, weapons and ammo, placement; the team mates' name tags and
// portraits), the map (MapHandler and MapControl), the bandage mini-game (Minigame_Healing) and, on the
// root, Escape's switch of the in-game menu (InGameMenuTransitions); and the world's marker pins
// (MarkerHandler), one per map pin, that the match and offline scenes hold.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class InventoryUiPrefab
    {
        /// <summary>A squad's size: one map ball, marker and compass initial per team mate.</summary>
        private const int Squad = 4;

        public static GameObject Build() => AssetScope.Of(() =>
        {
            GameObject root = Ui.Object(null, "InventoryUI");
            Transform inventory = Ui.Object(root.transform, "InventoryCanvas").transform;
            Transform drag = Ui.Object(root.transform, "DragCanvas").transform;
            Transform game = Ui.Object(root.transform, "GameUI").transform;

            var progress = Ui.Add<ProgressBar>(game, "ProgressBar");
            progress.fill = Ui.Add<Image>(progress.transform, "Fill");
            progress.messageText = Ui.Text(progress.transform, "Message");
            GameObject downed = Ui.Object(game, "Downed");
            downed.AddComponent<Downedtexttag>();
            downed.AddComponent<SendImpulse>();
            GameObject killFeedback = BuildKillFeedback(game);
            var chat = Ui.Add<TABGInputTag>(game, "Chat");
            chat.gameObject.AddComponent<PhysicsScaler>();
            Ui.Add<TMPro.TMP_InputField>(chat.transform, "ChatInput");

            Fields.Sounds(root.AddComponent<InterfaceSoundHandler>(), "Interface");
            root.AddComponent<MenuTransitions>();
            root.AddComponent<InGameMenuTransitions>();
            root.AddComponent<PickupManager>().m_Pickups = new System.Collections.Generic.List<Pickup>();
            var ui = root.AddComponent<InventoryUI>();
            Fields.Set(ui, "m_inventoryContent", Ui.Object(inventory, "InventoryContent").GetComponent<RectTransform>());
            Fields.Set(ui, "m_nearbyContent", Ui.Object(inventory, "NearbyContent").GetComponent<RectTransform>());
            Fields.Set(ui, "m_itemPrefab", ItemRow());
            ui.m_slots = new UIItemSlot[]
            {
                WeaponSlot(inventory, "Weapon01", InventoryUI.DragDropSlot.Weapon01),
                WeaponSlot(inventory, "Weapon02", InventoryUI.DragDropSlot.Weapon02),
                WeaponSlot(inventory, "Weapon03", InventoryUI.DragDropSlot.Weapon03)
            };
            Fields.Set(ui, "m_throwSlot", ThrowSlot(inventory));
            Fields.Set(ui, "m_armorSlot", LevelSlot<UIGearSlot>(inventory, "Armor", InventoryUI.DragDropSlot.Armor));
            Fields.Set(ui, "m_helmetSlot", LevelSlot<UIGearSlot>(inventory, "Helmet", InventoryUI.DragDropSlot.Helmet));
            Fields.Set(ui, "m_blessing01Slot", LevelSlot<UIBlessingSlot>(inventory, "Blessing01", InventoryUI.DragDropSlot.Blessing01));
            Fields.Set(ui, "m_blessing02Slot", LevelSlot<UIBlessingSlot>(inventory, "Blessing02", InventoryUI.DragDropSlot.Blessing02));
            Fields.Set(ui, "m_blessing03Slot", LevelSlot<UIBlessingSlot>(inventory, "Blessing03", InventoryUI.DragDropSlot.Blessing03));
            var dual = Ui.Add<UIDualWieldButton>(inventory, "DualWield");
            dual.m_backgroundImages = new[] { dual.gameObject.AddComponent<Image>() };
            dual.m_lines = new RawImage[0];
            dual.m_onColor = Color.white;
            dual.m_offColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            Fields.Set(ui, "m_dualWieldButton", dual);

            Fields.Set(ui, "m_inventoryRaycast", DropArea(drag, "InventoryRaycast", InventoryUI.DragDropSlot.Inventory));
            Fields.Set(ui, "m_nearbyRaycast", DropArea(drag, "NearbyRaycast", InventoryUI.DragDropSlot.Ground));
            GameObject dragging = Ui.Object(drag, "Dragging");
            Ui.Add<Image>(dragging.transform, "Icon");
            ui.m_dragging = dragging;
            ui.m_draggingAmout = Ui.Text(dragging.transform, "Amount");
            dragging.SetActive(false);

            Fields.Set(ui, "m_angleBar", Compass(game));
            BuildMatchHud(root, game, killFeedback);
            TeamHud(game);
            Map(root.transform);
            HealingMinigame(root.transform);
            ui.m_keyPrompt = Ui.Text(game, "KeyPrompt");
            ui.gameUIReal = game.gameObject;
            Fields.Set(ui, "m_lockedOutScreen", LockedOutScreen());
            inventory.gameObject.SetActive(false);
            drag.gameObject.SetActive(false);
            return root;
        });

        /// <summary>A row of the backpack or nearby column: background, name, count and icon.</summary>
        private static GameObject ItemRow()
        {
            GameObject row = Ui.Object(null, "Item");
            row.AddComponent<Image>();
            var item = row.AddComponent<UIItem>();
            item.m_itemName = Ui.Text(row.transform, "Name");
            item.m_itemCount = Ui.Text(row.transform, "Count");
            item.m_image = Ui.Add<Image>(row.transform, "Icon");
            return row;
        }

        private static WeaponSlot WeaponSlot(Transform parent, string name, InventoryUI.DragDropSlot slot)
        {
            var weapon = Ui.Add<WeaponSlot>(parent, name);
            weapon.slot = slot;
            Fields.Set(weapon, "m_backgroundImage", weapon.gameObject.AddComponent<RawImage>());
            Transform contents = Ui.Object(weapon.transform, "Contents").transform;
            weapon.turnOffWhenEmpty = new[] { contents };
            Fields.Set(weapon, "weaponName", Ui.Text(contents, "WeaponName"));
            Fields.Set(weapon, "ammoType", Ui.Text(contents, "AmmoType"));
            Fields.Set(weapon, "ammoCount", Ui.Text(contents, "AmmoCount"));
            Fields.Set(weapon, "extraCount", Ui.Text(contents, "ExtraCount"));
            foreach (string attachment in new[] { "scopeSlot", "barrelSlot", "sideBarrelSlot" })
            {
                Image holder = Ui.Add<Image>(contents, attachment);
                Ui.Add<Image>(holder.transform, "Icon");
                Fields.Set(weapon, attachment, holder);
            }
            return weapon;
        }

        private static UIThrowSlot ThrowSlot(Transform parent)
        {
            var throwSlot = Ui.Add<UIThrowSlot>(parent, "ThrowSlot");
            Fields.Set(throwSlot, "m_backgroundImage", throwSlot.gameObject.AddComponent<RawImage>());
            Fields.Set(throwSlot, "m_itemName", Ui.Text(throwSlot.transform, "Name"));
            Fields.Set(throwSlot, "m_itemCount", Ui.Text(throwSlot.transform, "Count"));
            Fields.Set(throwSlot, "m_icon", Ui.Add<Image>(throwSlot.transform, "Icon"));
            return throwSlot;
        }

        /// <summary>A gear or blessing slot (UIGearSlot, UIBlessingSlot): background, icon and level.</summary>
        private static T LevelSlot<T>(Transform parent, string name, InventoryUI.DragDropSlot slot) where T : Component
        {
            var slotUi = Ui.Add<T>(parent, name);
            Fields.Set(slotUi, "slot", slot);
            Fields.Set(slotUi, "m_backgroundImage", slotUi.gameObject.AddComponent<RawImage>());
            Fields.Set(slotUi, "m_icon", Ui.Add<Image>(slotUi.transform, "Icon"));
            Fields.Set(slotUi, "levelText", Ui.Text(slotUi.transform, "Level"));
            return slotUi;
        }

        /// <summary>An area that reports itself as the drop target while the pointer is over it.</summary>
        private static RectTransform DropArea(Transform parent, string name, InventoryUI.DragDropSlot slot)
        {
            var area = Ui.Add<UIItemSlot>(parent, name);
            area.slot = slot;
            area.isSlot = false;
            area.turnOffWhenEmpty = new Transform[0];
            area.gameObject.SetActive(false);
            return area.GetComponent<RectTransform>();
        }

        private static GameObject BuildKillFeedback(Transform game)
        {
            GameObject kills = Ui.Object(game, "KillFeedback");
            kills.AddComponent<OneShotSFX>();
            var feedback = kills.AddComponent<KillFeedback>();
            feedback.youKilledText = Ui.Text(kills.transform, "PlayerName");
            feedback.totalKillText = Ui.Text(kills.transform, "TotalKills");
            feedback.killTextCurve = AssetScope.Curve(0f, 20f, 0.3f, 0f);
            feedback.totalKillsCurve = AssetScope.Curve(0f, 20f, 0.3f, 0f);
            feedback.alphaCurve = AssetScope.Curve(0f, 1f, 3f, 1f, 4f, 0f);
            return kills;
        }

        /// <summary>The match HUD (GameUIHandler, on the root): its texts in InGameHUD, named after its
        /// fields without "m_" and "Object" (Countdown, PlayersAlive, KillsText, ...); the placement shown
        /// at the end; the kill feedback (killed player's name and the total); the weapon icons; the kill
        /// feed.</summary>
        private static void BuildMatchHud(GameObject root, Transform game, GameObject killFeedback)
        {
            var hud = root.AddComponent<Landfall.Network.GameUIHandler>();
            Transform inGame = Ui.Object(game, "InGameHUD").transform;
            Fields.Set(hud, "m_InGameHUD", inGame.gameObject);
            foreach (string field in new[] { "m_CountdownObject", "m_CustomTextObject", "m_PlayersAliveObject", "m_SpectatorTextObject", "m_RingProgressTextObject" })
            {
                Fields.Set(hud, field, Ui.Text(inGame, field.Substring(2).Replace("Object", "")).gameObject);
            }
            foreach (string field in new[] { "m_Dot", "m_Weapons", "m_ConnectionProblemObject", "m_BrawlUIObject" })
            {
                Fields.Set(hud, field, Ui.Object(inGame, field.Substring(2).Replace("Object", "")));
            }
            foreach (string field in new[] { "m_KillsText", "m_AmmoText", "m_AmmoSeparator", "m_MoreAmmoText", "m_FireModeText", "m_Weapon01AmmoText", "m_Weapon01AmmoSeparator", "m_Weapon01MoreAmmoText", "m_Weapon02AmmoText", "m_Weapon02AmmoSeparator", "m_Weapon02MoreAmmoText", "m_PromptText", "m_LivesLeftText", "m_TeamKillsText" })
            {
                Fields.Set(hud, field, Ui.Text(inGame, field.Substring(2)));
            }
            var weapon = Ui.Add<UIWeapon>(null, "UIWeapon");
            weapon.activeColor = Color.white;
            weapon.holsterColor = new Color(1f, 1f, 1f, 0.5f);
            Ui.Image(weapon.transform, "Icon");
            Fields.Set(hud, "m_UIWeapon", weapon.gameObject);
            var ringCounter = inGame.Find("RingProgressText").gameObject.AddComponent<RingCounter>();
            ringCounter.text = ringCounter.GetComponent<TextMeshProUGUI>();
            GameObject endGame = Ui.Object(game, "EndGame", false);
            Ui.Text(endGame.transform, "WinningTeam");
            Ui.Text(endGame.transform, "PlacementText");
            Fields.Set(hud, "m_EndGameObject", endGame);
            Fields.Set(hud, "m_KillObject", killFeedback);
            KillFeed(inGame);
        }

        /// <summary>The team mates' name tags over their heads (TeamMateNames: under its PlayerBall an image
        /// with a name per team mate) and the local team's portraits (TeamPortraitsHandler: copied into its
        /// first child, each with the name, a health bar and a "Death" mark).</summary>
        private static void TeamHud(Transform game)
        {
            var names = Ui.Add<Landfall.Network.TeamMateNames>(game, "TeamMateNames");
            names.debugTeammates = new Transform[0];
            Transform tags = Ui.Add<PlayerBall>(names.transform, "NameTags").transform;
            for (int i = 0; i < Squad; i++) Ui.Text(Ui.Image(tags, "NameTag" + i).transform, "TagName");
            var portraits = Ui.Add<Landfall.Network.TeamPortraitsHandler>(game, "TeamPortraits");
            Ui.Object(portraits.transform, "Portraits");
            portraits.m_ShowFriendly = true;
            portraits.colors = new Color[Squad];
            portraits.portraitPrefab = Prefabs.Asset(() =>
            {
                GameObject portrait = Ui.Object(null, "Portrait");
                Ui.Text(portrait.transform, "PortraitName");
                var health = Ui.Add<HealthBarHandler>(portrait.transform, "Health");
                health.bar = Ui.Image(health.transform, "Bar");
                health.downedIMG = Ui.Image(health.transform, "Downed");
                health.redColor = Color.red;
                health.colorCurve = AssetScope.Curve(0f, 0f, 1f, 1f);
                Ui.Object(portrait.transform, "Death", false);
                return portrait;
            });
        }

        /// <summary>The kill feed: a hidden row (attacker, icon, victim) that each kill copies into the list.</summary>
        public static Landfall.Network.KillFeedUI KillFeed(Transform parent)
        {
            Transform list = Ui.Object(parent, "KillFeed").transform;
            GameObject source = Ui.Object(list, "FeedItem");
            var item = source.AddComponent<KillFeedItem>();
            Transform row = Ui.Object(source.transform, "Row").transform;
            item.text1 = Ui.Text(row, "Attacker");
            item.iconImage = Ui.Image(row, "Icon");
            item.text2 = Ui.Text(row, "Victim");
            source.SetActive(false);
            var feed = Ui.Add<Landfall.Network.KillFeedUI>(list, "Feed");
            feed.sourceItem = source;
            feed.deadSprite = new Sprite();
            return feed;
        }

        /// <summary>The compass bar: the needle, the heading, the ticks that grow nearest the heading and a
        /// team mate's initial per marker.</summary>
        private static GameObject Compass(Transform game)
        {
            GameObject bar = Ui.Object(game, "AngleBar");
            var compass = bar.AddComponent<AngleBarHandler>();
            compass.angleObject = Ui.Object(bar.transform, "Needle").transform;
            compass.angleText = Ui.Text(bar.transform, "Angle");
            for (int i = 0; i < 2; i++) Ui.Add<PhysicsScaler>(bar.transform, "Tick" + i);
            compass.markerObjects = new Transform[Squad];
            for (int i = 0; i < Squad; i++) compass.markerObjects[i] = Ui.Text(bar.transform, "MarkerInitial" + i).transform;
            compass.markers = new Landfall.Network.Marker[0];
            return bar;
        }

        /// <summary>The map (M opens it): Images (child 0, zoomed by MapControl) holds Move (panned), with
        /// the white and blue zones and a ball per team mate; a pin per marker is drawn beside it (the
        /// markers are redrawn while the map is closed too).</summary>
        private static void Map(Transform parent)
        {
            GameObject mapObject = Ui.Object(parent, "Map");
            GameObject images = Ui.Object(mapObject.transform, "Images", false);
            Transform move = Ui.Object(images.transform, "Move").transform;
            Transform pins = Ui.Object(mapObject.transform, "Pins").transform;
            var map = mapObject.AddComponent<Landfall.Network.MapHandler>();
            map.mapScale = 0.5f;
            map.whiteImage = Ui.Image(move, "White");
            map.whiteTrans = map.whiteImage.transform;
            map.blueImage = Ui.Image(move, "Blue");
            map.blueTrans = map.blueImage.transform;
            map.followScale = Ui.Add<FollowScale>(move, "WhiteEdge");
            map.followScale.target = map.whiteTrans;
            map.followScale.enabled = false;
            map.playerBalls = new Transform[Squad];
            map.markerBalls = new Transform[Squad];
            for (int i = 0; i < Squad; i++)
            {
                map.playerBalls[i] = Ui.Image(move, "Player" + i).transform;
                Ui.Text(map.playerBalls[i], "Name");
                map.markerBalls[i] = Ui.Image(pins, "Pin" + i).transform;
            }
            var control = mapObject.AddComponent<MapControl>();
            control.xScale = 100f;
            control.yScale = 50f;
        }

        /// <summary>The bandage mini-game that H opens: its first child is the canvas, whose centre is the
        /// screen's (1920 x 1080); on it the bandaged arm with three bobos 150 pixels below the centre and 200
        /// apart, the hand that follows the pointer with the cross it holds, and the cross a click leaves on a
        /// bobo.</summary>
        private static void HealingMinigame(Transform root)
        {
            GameObject game = Ui.Object(root, "HealingMinigame");
            var minigame = game.AddComponent<Minigame_Healing>();
            GameObject canvas = Ui.Object(game.transform, "Canvas");
            canvas.AddComponent<Canvas>();
            canvas.transform.localPosition = new Vector3(960f, 540f, 0f);
            Transform bandage = Ui.Object(canvas.transform, "Bandage").transform;
            bandage.gameObject.AddComponent<ScaleShake>();
            Transform arm = Ui.Object(bandage, "Arm").transform;
            arm.localPosition = new Vector3(0f, -150f, 0f);
            // The arm's play-out leaves it in place: nothing plays it in again at the next session.
            arm.gameObject.AddComponent<CurveAnimation>().animationType = CurveAnimationType.Position;
            minigame.bobos = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                minigame.bobos[i] = Ui.Image(arm, "Bobo" + i).transform;
                minigame.bobos[i].localPosition = new Vector3(-200f + 200f * i, 0f, 0f);
                minigame.bobos[i].gameObject.AddComponent<CurveAnimation>();
            }
            Transform hand = Ui.Object(bandage, "Hand").transform;
            minigame.heldCross = Ui.Image(hand, "HeldCross").gameObject;
            minigame.heldCross.AddComponent<CurveAnimation>();
            minigame.cross = Ui.Image(bandage, "Cross").gameObject;
            minigame.cross.SetActive(false);
        }

        /// <summary>The marker pins in the world (E places the local player's where the view points) with
        /// their look-at shake and the name over them: a scene's object, found from the match's start.</summary>
        public static void Markers()
        {
            GameObject markers = Ui.Plain(null, "Markers");
            var handler = markers.AddComponent<Landfall.Network.MarkerHandler>();
            handler.markers = new Landfall.Network.Marker[Squad];
            for (int i = 0; i < Squad; i++)
            {
                GameObject pin = Ui.Plain(markers.transform, "Marker" + i);
                GameObject visual = Ui.Plain(pin.transform, "Pin");
                Ui.Plain(visual.transform, "Bob").AddComponent<LocalPositionShake>();
                Ui.Plain(visual.transform, "Pulse").AddComponent<ScaleShake>();
                visual.AddComponent<MarkerVisuals>();
                visual.AddComponent<TextMeshPro>();
                handler.markers[i] = new Landfall.Network.Marker { markerObject = pin.transform };
            }
            markers.AddComponent<MarkerRaycaster>().mask = LayerMask.GetMask("Map");
        }

        /// <summary>The doors that close over the screen on death or win: a scaled canvas whose
        /// children are the two doors, with the texts written on them.</summary>
        private static GameObject LockedOutScreen()
        {
            GameObject root = Ui.Object(null, "LockedOutScreen");
            root.AddComponent<Canvas>();
            root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
            var screen = root.AddComponent<UILockedOutScreen>();
            foreach (string side in new[] { "Left", "Right" })
            {
                GameObject door = Ui.Object(root.transform, "Door" + side);
                door.AddComponent<PhysicsLerpToLocalScale>().enabled = false;
                Fields.Set(screen, "m_text" + side, Ui.Text(door.transform, "Text" + side));
            }
            var death = new[] { new UILockedOutScreen.TextInfo { m_textLeft = "GAME", m_textRight = "OVER" } };
            var win = new[] { new UILockedOutScreen.TextInfo { m_textLeft = "YOU", m_textRight = "WON" } };
            Fields.Set(screen, "m_textsWin", win);
            Fields.Set(screen, "m_textsDeath", death);
            Fields.Set(screen, "m_textsLockedOut", death);
            Fields.Set(screen, "m_textsBrawlDefeat", death);
            Fields.Set(screen, "m_winTextColor", Color.yellow);
            screen.curve = AssetScope.Curve(0f, 0.2f, 1f, 1f);
            return root;
        }
    }
}
