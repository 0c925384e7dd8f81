// The world's parts that act on the player, in the offline scene of the start with the player from its
// prefab: interactables and gadgets, the ring's and the lava's harm, a chasing enemy,
// buying in bomb mode, markers and the compass, pickup culling, the free camera and the
// screenshot tool.
using System.Linq;
using Landfall.Network;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds the world component under test by hand on a new GameObject. It feeds that
    /// component physics messages through Engine.CallMessage, using the player's body-part
    /// colliders as the other side, or drives it with keys and frames. It then checks the effect on
    /// the player, ending with AssertNoExceptions.
    /// </summary>
    public class PlayerWorldTests : PlayerSceneTest
    {
        /// <summary>
        /// Sends a physics message straight to the component, with a Collision whose other collider
        /// is the given one and whose vectors are zero. The message defaults to OnCollisionEnter.
        /// </summary>
        private static void Collide(MonoBehaviour target, Collider other, string message = "OnCollisionEnter")
        {
            Engine.CallMessage(target, message, new Collision(other, Vector3.zero, Vector3.zero));
        }

        /// <summary>
        /// Finds the first child carrying component T, such as Torso or FootLeft, and returns that
        /// body part's collider to pass as the other side of a message.
        /// </summary>
        private static Collider Part<T>(Player player) where T : Component => player.GetComponentInChildren<T>().GetComponent<Collider>();

        // ---- interactables and gadgets ----

        [Fact]
        public void LookingAtAButtonShowsItsPromptAndTheInteractKeyPressesIt()
        {
            Player player = Spawn();
            // Holding the body still keeps the camera steady, so the aim set below stays on the
            // 0.3 by 0.3 button.
            HoldStill(player);
            var prompts = new GameObject("KeyPrompt").AddComponent<KeyPrompts>();
            // The prompt component writes into this text, and the test reads it back.
            prompts.text = prompts.gameObject.AddComponent<TextMeshProUGUI>();
            Transform camera = player.m_playerCamera.transform;
            var button = new GameObject("Button").AddComponent<BoxCollider>();
            button.size = new Vector3(0.3f, 0.3f, 0.1f);
            button.transform.position = camera.position + player.xRot.forward * 1.2f;
            var interactable = button.gameObject.AddComponent<InteractableEvent>();
            // The {0} is filled with the interact key, so the expected text shows F.
            interactable.promt = "PRESS [ {0} ] TO CALL THE LIFT";
            int looked = 0, used = 0, left = 0;
            interactable.onLookEnter.AddListener(() => looked++);
            interactable.onInteract.AddListener(() => used++);
            interactable.onLookExit.AddListener(() => left++);
            Aim(player, button.transform.position);
            // Two frames let the view's look find the button, raise onLookEnter once and show the
            // prompt.
            Frames(2);

            Assert.Equal("PRESS [ F ] TO CALL THE LIFT", prompts.text.text);
            Assert.Equal(1, looked);

            Input.Press(KeyCode.F);
            Frames(2);
            Assert.Equal(1, used);
            // Aiming 5 units behind and 5 above the camera takes the look off the button. Every
            // look enter must then be matched by a look exit, and the prompt must be emptied.
            Aim(player, camera.position - player.xRot.forward * 5f + Vector3.up * 5f);
            Frames(2);

            Assert.Equal(looked, left);
            Assert.Equal("", prompts.text.text);
            AssertNoExceptions();
        }

        [Fact]
        public void AKillBoxHurtsThePlayerInItOncePerCooldownUntilTheyDie()
        {
            Player player = Spawn();
            HoldStill(player);
            var box = new GameObject("KillBox").AddComponent<KillBox>();
            box.cooldown = 1f;
            box.dmg = 60f;
            // hit is the damage one contact does after the global multiplier. With a multiplier m,
            // two contacts leave 100 - 120m.
            float hit = 60f * PlayerDeath.globalDmgMultiplier;
            // 1.1 s runs past one full cooldown before the first contact.
            Engine.RunSeconds(1.1f);

            Engine.CallMessage(box, "OnTriggerStay", Part<Torso>(player));
            Assert.Equal(100f - hit, player.m_playerDeath.health, 3);
            Engine.RunSeconds(0.5f);
            // Half a second later is still inside the one-second cooldown. A contact from another
            // body part, the head, must then do nothing, so the cooldown is kept per box and not
            // per part.
            Engine.CallMessage(box, "OnTriggerStay", Part<Head>(player));
            Assert.Equal(100f - hit, player.m_playerDeath.health, 3);
            Engine.RunSeconds(0.6f);
            // 1.1 s after the first hit the cooldown is over, so a second contact takes health
            // down by another hit.
            Engine.CallMessage(box, "OnTriggerStay", Part<Head>(player));
            Assert.Equal(100f - 2f * hit, player.m_playerDeath.health, 3);
            Assert.False(player.m_playerDeath.isDown);

            Engine.RunSeconds(1.1f);
            // The third hit downs the player, and 0.1 s later the player is dead.
            Engine.CallMessage(box, "OnTriggerStay", Part<Hip>(player));
            Assert.True(player.m_playerDeath.isDown);
            Engine.RunSeconds(0.1f);
            Assert.True(player.m_playerDeath.dead);
            AssertNoExceptions();
        }

        [Fact]
        public void AJumpPlatformThrowsThePlayerUpOnlyOnceInItsShortRecovery()
        {
            Player player = Spawn();
            var platform = new GameObject("JumpPlatform").AddComponent<JumpPlatform>();
            platform.force = 50f;
            platform.forceOverTime = 5f;
            // 0.4 s lets the body settle. before and height are the baseline for the throw.
            Engine.RunSeconds(0.4f);
            Rigidbody hip = player.m_hip.GetComponent<Rigidbody>();
            float before = hip.velocity.y, height = hip.position.y;

            // Both feet touch the platform in the same frame. The rise of more than 10 but less
            // than 30 in vertical speed is what the test takes as a single throw rather than one
            // per foot.
            Collide(platform, Part<FootLeft>(player));
            Collide(platform, Part<FootRight>(player));
            Engine.RunFrame();

            Assert.True(hip.velocity.y - before > 10f, hip.velocity.ToString());
            Assert.True(hip.velocity.y - before < 30f, hip.velocity.ToString());
            // The push over time carries the player higher than the throw alone (about 2.4 m), then fades.
            Engine.RunSeconds(0.35f);
            Assert.True(hip.position.y - height > 3.2f, hip.position.ToString());
            Engine.RunSeconds(1.5f);
            // The push has faded: the player has come back down on the ground.
            Assert.True(player.standingData.isGrounded, hip.position.ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void AnElevatorCarriesThePlayerStandingInItToTheCalledFloor()
        {
            Player player = Spawn();
            HoldStill(player);
            // Two elevators are placed so that floor 1 sits one unit below the hip, under the
            // standing player, and floor 0 sits 5 across and 30 above it.
            ElevatorHandler elevators = WorldTests.Elevators(2);
            Elevator[] floors = elevators.GetComponentsInChildren<Elevator>();
            floors[1].transform.position = player.m_hip.transform.position + Vector3.down;
            floors[0].transform.position = floors[1].transform.position + new Vector3(5f, 30f, 0f);
            Frames(1);
            Vector3 start = player.m_hip.transform.position;

            // Floor 1 is called and then sent to floor 0. Within 1.2 s the hip must arrive within
            // 0.5 of its start shifted by floor 0's offset (5, 30, 0).
            floors[1].ComeHere();
            floors[1].ButtonPress(0);
            Engine.RunSeconds(1.2f);

            Assert.True(Vector3.Distance(start + new Vector3(5f, 30f, 0f), player.m_hip.transform.position) < 0.5f, player.m_hip.transform.position.ToString());
            AssertNoExceptions();
        }

        // ---- ring and lava ----

        [Fact]
        public void RisingLavaHurtsThePlayerOnceItReachesTheTorsoAndLiftsTheBody()
        {
            Player player = Spawn();
            HoldStill(player);
            var lava = new GameObject("Lava").AddComponent<Lava>();
            lava.velocity = 50f;
            // The mask limits the lava to the Map layer.
            lava.mask = LayerMask.GetMask("Map");
            Engine.RunSeconds(0.5f);
            // lavaStart + 100 is -1, so the check below needs the surface above y = -1.
            float lavaStart = -1f - 100f;

            // After half a second the lava has not reached the player, so health is still 100.
            Assert.Equal(100f, player.m_playerDeath.health);
            // 2.2 more seconds at velocity 50 must bring the surface above the torso, cost health,
            // and push the torso upward.
            Engine.RunSeconds(2.2f);

            Assert.True(lava.transform.position.y > player.m_torso.transform.position.y);
            Assert.True(lava.transform.position.y > lavaStart + 100f);
            Assert.True(player.m_playerDeath.health < 100f);
            Assert.True(player.m_torso.GetComponent<Rigidbody>().velocity.y > 0f);
            AssertNoExceptions();
        }

        [Fact]
        public void TheFinalRingsCheckKillsThePlayerOutsideItsWallButNotInside()
        {
            Player player = Spawn();
            HoldStill(player);
            TheRing ring = WorldTests.Ring(new[] { 4000f, 2000f, 1000f, 500f }, new[] { 1f, 1f, 1f, 1f }, 10f);
            int deaths = 0;
            ring.AddOnRingDeathAction(() => deaths++);
            // The ring's centre is 10 units along z from the hip. For six seconds the player stays
            // there, and no ring death is reported.
            ring.transform.position = player.m_hip.transform.position + new Vector3(0f, 0f, 10f);
            Frames(2);

            ring.SyncRing(2, ring.transform.position, 80f);
            ring.StartMoving();
            ring.SyncTime(100f);
            Engine.RunSeconds(6f);
            Assert.Equal(0, deaths);

            // Shifting the player 60 back along z puts it 70 units from the centre. The next six
            // seconds must report exactly one death.
            player.MovePlayer(new Vector3(0f, 0f, -60f), true);
            Engine.RunSeconds(6f);

            Assert.Equal(1, deaths);
            AssertNoExceptions();
        }

        [Fact]
        public void OutsideTheRingPlayersTurnSeeThroughAndGetTheirMaterialsBack()
        {
            Player player = Spawn();
            HoldStill(player);
            // The material handler gets the Standard shader. DebugTheRing on the player maps
            // PageUp and PageDown to switching the player outside and inside the ring.
            new GameObject("RingMaterials").AddComponent<RingPlayerMaterialHandler>().standardShader = Shader.Find("Standard");
            player.gameObject.AddComponent<DebugTheRing>();
            Player dummy = OtherPlayer(player);
            SkinnedMeshRenderer skin = player.transform.Find("TabsUnit/Unit").GetComponent<SkinnedMeshRenderer>();
            Material original = skin.sharedMaterial;
            Frames(1);

            // After PageUp, the local player must have a different material on render queue 3000,
            // Unity's transparent queue, while the original stays on 2000, the geometry queue.
            Input.Press(KeyCode.PageUp);
            Frames(1);
            // The dummy is switched directly through the static call and must also end up on queue
            // 3000.
            RingPlayerMaterialHandler.SwitchToOutsideRing(dummy);

            Material seeThrough = skin.sharedMaterial;
            Assert.NotSame(original, seeThrough);
            Assert.Equal(3000, seeThrough.renderQueue);
            Assert.Equal(2000, original.renderQueue);
            Assert.Equal(3000, dummy.transform.Find("TabsUnit/Unit").GetComponent<SkinnedMeshRenderer>().sharedMaterial.renderQueue);

            Frames(1);
            Input.Press(KeyCode.PageDown);
            Frames(1);
            // PageDown must put back the very same material instance, not a copy.
            Assert.Same(original, skin.sharedMaterial);
            AssertNoExceptions();
        }

        // ---- enemies ----

        [Fact]
        public void AnEnemyThatReachesThePlayerBitesFifteenEveryThirdOfASecond()
        {
            Player player = Spawn();
            HoldStill(player);
            // The enemy is a copy of the dummy 0.4 units in front of the player. EnemyAI chases
            // the player's hip and turns through the copy's rotation target.
            Player enemy = Teammate(player, 0.4f);
            var ai = enemy.gameObject.AddComponent<EnemyAI>();
            ai.target = player.m_hip.transform;
            ai.rotationTarget = enemy.GetComponentInChildren<RotationTarget>().transform;
            HoldStill(enemy);
            // The enemy is placed 0.4 along +z from the hip, so it starts within reach.
            enemy.MovePlayer(player.m_hip.transform.position + Vector3.forward * 0.4f);
            Frames(1);

            Engine.RunSeconds(0.4f);
            // Health lost in the first 0.4 s is one bite, and it must equal 15 times the global
            // multiplier.
            float bite = 100f - player.m_playerDeath.health;
            Engine.RunSeconds(0.6f);

            Assert.Equal(15f * PlayerDeath.globalDmgMultiplier, bite, 3);
            // By one second, three bites must have landed, at about 0, 1/3 and 2/3 s. With a
            // multiplier of 1, health goes 85, then 55.
            Assert.Equal(100f - 3f * bite, player.m_playerDeath.health, 3);
            Assert.True(enemy.GetComponent<InputHandler>().isSpringting);
            AssertNoExceptions();
        }

        [Fact]
        public void TheBossMovesOnToItsNextPhaseWhenOneIsDoneBleedsOutThereAndItsDeathIsAnnounced()
        {
            Player player = Spawn();
            HoldStill(player);
            // The boss unit's prefab: the dummy with its model where the boss controller paints it.
            Engine.BuildingAssets = true;
            // The unit is copied from the dummy prefab while BuildingAssets is set. Inside it, a
            // new Model transform under Body takes TabsUnit as its child, with a
            // SkinnedMeshRenderer added.
            GameObject unit = Object.Instantiate(Object.FindObjectOfType<PlayerDummySpawner>().player);
            var model = new GameObject("Model").transform;
            model.SetParent(unit.transform.Find("Body"));
            unit.transform.Find("TabsUnit").SetParent(model);
            model.Find("TabsUnit").gameObject.AddComponent<SkinnedMeshRenderer>();
            Engine.BuildingAssets = false;

            var root = new GameObject("Boss");
            // The root stays inactive while the boss is configured, so Unity does not run the
            // components' Awake until every field is set.
            root.SetActive(false);
            var boss = root.AddComponent<BossController>();
            boss.playerPrefab = unit.GetComponent<Player>();
            boss.gear = new Gear[0];
            boss.stats = new CharacterStatMods();
            boss.bodyMat = new Material(Shader.Find("Boss"));
            boss.deathEvent = new UnityEngine.Events.UnityEvent();
            bool announced = false;
            boss.deathEvent.AddListener(() => announced = true);
            // Builds one phase under the root, whose conditions must all hold (And). Its single
            // child action is a combination that completes once the given time has passed.
            BossControllerAction_Combination Phase(string name, PhaseCondition[] conditions, BossControllerAction_CombinationInstance action, float time)
            {
                var phaseObject = new GameObject(name);
                phaseObject.transform.SetParent(root.transform);
                var phase = phaseObject.AddComponent<BossControllerActionPhase>();
                phase.conditions = conditions;
                phase.groupInteraction = BossControllerActionPhase.MultipleConditionInteraction.And;
                var actionObject = new GameObject(name + "Action");
                actionObject.transform.SetParent(phase.transform);
                var combination = actionObject.AddComponent<BossControllerAction_Combination>();
                combination.actions = new[] { action };
                combination.completionType = BossControllerAction_Combination.CompletionType.Time;
                combination.completionTime = time;
                return combination;
            }
            var chase = new BossControllerAction_CombinationInstance { actionType = BossControllerAction_CombinationInstance.ActionType.GoToPlayer, sprint = true };
            // The chase ends once it has run and the boss is at or below the given fraction of its health (here all of it).
            var chaseHealth = new PhaseCondition { conditionType = PhaseCondition.ConditionType.HealthAtOrBelow, healthPercentage = 1f };
            // The chase sprints toward the player and completes after 1 second.
            Phase("Chase", new[] { new PhaseCondition { conditionType = PhaseCondition.ConditionType.TimesCompleted, numberOfTimes = 1 }, chaseHealth }, chase, 1f);
            var bleed = new BossControllerAction_CombinationInstance { actionType = BossControllerAction_CombinationInstance.ActionType.TakeDamagePerSecond, dmgPerSecond = 150f };
            // The bleed phase does 150 damage per second for up to 100 seconds.
            Phase("Bleed", new[] { new PhaseCondition { conditionType = PhaseCondition.ConditionType.Time, time = 100f } }, bleed, 100f);
            root.SetActive(true);
            Frames(1);

            Vector3 lair = player.m_hip.transform.position + new Vector3(8f, 0f, 0f);
            // The boss starts 8 units along +x from the player, facing -x toward it.
            boss.StartBoss(lair, Vector3.left);
            Player unitSpawned = boss.bossUnit;
            HoldStill(unitSpawned);
            Engine.RunSeconds(0.5f);

            InputHandler input = unitSpawned.GetComponent<InputHandler>();
            // At 0.5 s the chase is still running: the unit sprints and has full health.
            Assert.True(input.isSpringting);
            Assert.Equal(100f, unitSpawned.m_playerDeath.health);

            Engine.RunSeconds(0.8f);
            // At 1.3 s the one-second chase is done. The unit has stopped sprinting and is
            // bleeding, but its death has not been announced yet.
            Assert.False(input.isSpringting);
            Assert.True(unitSpawned.m_playerDeath.health < 100f);
            Assert.False(announced);

            // Three more seconds at 150 per second is 450 damage before any scaling. That is
            // enough to kill the unit and fire deathEvent.
            Engine.RunSeconds(3f);
            Assert.True(unitSpawned.m_playerDeath.dead);
            Assert.True(announced);
            AssertNoExceptions();
        }

        // ---- bomb mode ----

        [Fact]
        public void BuyingAGunOfflineSpendsTheMoneyAndPutsTheGunInTheInventory()
        {
            Player player = Spawn();
            HoldStill(player);
            var money = new GameObject("Money").AddComponent<GM_Money>();
            var button = new GameObject("BuyRifle").AddComponent<CA_ItemButton>();
            // The shop item is the rifle's prefab from the loot database, at a price of 99500.
            button.item = new CA_ShopItem { item = LootDatabase.Instance.GetDataEntry(Host.LootPrefabs.Rifle).prefab, cost = 99500 };
            Frames(2);

            // Buy is called twice, two frames apart. The balance must then read 500, and the rifle
            // must be in the right hand.
            button.Buy();
            Frames(2);
            button.Buy();
            Frames(2);

            Assert.Equal(500, money.Money);
            Assert.Equal(Host.LootPrefabs.Rifle, player.m_weaponHandler.rightWeapon.GetComponent<Pickup>().m_itemIndex);
            AssertNoExceptions();
        }

        // ---- markers, map and compass ----

        [Fact]
        public void APlacedMarkerShowsInTheWorldOnTheMapAndOnTheCompassUntilItIsTakenAway()
        {
            Player player = Spawn();
            HoldStill(player);
            MarkerHandler handler = MarkerHandler.Instance;
            AngleBarHandler compass = AngleBarHandler.Instance;
            MapHandler map = InventoryUI.instance.GetComponentInChildren<MapHandler>();
            // The spot is 20 units along +x from the hip, on the ground at y = 0. The view is
            // aimed at it before E places a marker.
            Vector3 spot = player.m_hip.transform.position + new Vector3(20f, -1f, 0f);
            spot.y = 0f;
            Aim(player, spot);
            Frames(2);

            Input.Press(KeyCode.E);
            Frames(2);

            Marker marker = handler.markers[0];
            Assert.True(marker.active);
            Ray aim = new Ray(player.m_playerCamera.transform.position, spot - player.m_playerCamera.transform.position);
            Vector3 onAim = marker.position - Vector3.up;
            // The marker is placed one unit above a point on the aim ray. The cross product of the
            // ray direction with that point's offset being near zero means the point lies on the
            // ray, and it must be 5 to 20 units ahead along x.
            Assert.True(Vector3.Cross(aim.direction, onAim - aim.origin).magnitude < 0.01f, marker.position.ToString());
            Assert.InRange(onAim.x - aim.origin.x, 5f, 20f);
            Assert.True(marker.markerObject.gameObject.activeSelf);
            Assert.Equal(marker.position, marker.markerObject.GetChild(0).position);
            Assert.Equal("Player", marker.markerObject.GetComponentInChildren<TextMeshPro>().text);
            Assert.True(map.markerBalls[0].gameObject.activeSelf);
            // The map is top-down: world x and z become the ball's local x and y, scaled by
            // mapScale.
            Assert.Equal(new Vector3(marker.position.x, marker.position.z, 0f) * map.mapScale, map.markerBalls[0].localPosition);
            Assert.True(compass.markerObjects[0].gameObject.activeSelf);
            Assert.Equal("Z", compass.markerObjects[0].GetComponent<TextMeshProUGUI>().text);
            // Looking along +x shows a heading of 90 on the compass.
            Assert.Equal("90", compass.angleText.text);

            Input.Press(KeyCode.M);
            Frames(2);
            // M opens the map, shown by its first child becoming active. The player ball follows
            // the torso's x and z the same way, and Escape closes the map.
            Assert.True(map.transform.GetChild(0).gameObject.activeSelf);
            Vector3 torso = player.m_torso.transform.position;
            Assert.Equal(new Vector3(torso.x, torso.z, 0f) * map.mapScale, map.playerBalls[0].localPosition);
            Input.Press(KeyCode.Escape);
            Frames(2);
            Assert.False(map.transform.GetChild(0).gameObject.activeSelf);

            // Pressing E while looking nearly straight up must remove the marker from the world,
            // the map and the compass.
            Aim(player, player.m_playerCamera.transform.position + Vector3.up * 10f + player.xRot.forward);
            Frames(1);
            Input.Press(KeyCode.E);
            Frames(2);

            Assert.False(marker.active);
            Assert.False(marker.markerObject.gameObject.activeSelf);
            Assert.False(map.markerBalls[0].gameObject.activeSelf);
            Assert.False(compass.markerObjects[0].gameObject.activeSelf);
            AssertNoExceptions();
        }

        // ---- pickup culling ----

        [Fact]
        public void PickupsFarFromThePlayerAreSwitchedOffAndComeBackWhenNear()
        {
            Player player = Spawn();
            HoldStill(player);
            Pickup far = Drop(Host.LootPrefabs.RifleAmmo, player.m_hip.transform.position + new Vector3(30f, 0f, 0f));
            Pickup near = Drop(Host.LootPrefabs.RifleAmmo, player.m_hip.transform.position + new Vector3(3f, 0f, 0f));
            // Only the far pickup is made cullable. After half a second it is switched off, while
            // the near one, 3 units away, stays on.
            far.shouldNotBeCulled = false;
            Engine.RunSeconds(0.5f);

            Assert.False(far.gameObject.activeSelf);
            Assert.True(near.gameObject.activeSelf);

            // Shifting the player 27 along x leaves it 3 units from the far pickup, which is
            // switched back on within half a second.
            player.MovePlayer(new Vector3(27f, 0f, 0f), true);
            Engine.RunSeconds(0.5f);

            Assert.True(far.gameObject.activeSelf);
            AssertNoExceptions();
        }

        // ---- debug tools ----

        [Fact]
        public void TheFreeCameraTakesControlFromThePlayerFliesAlongTheViewAndGivesControlBack()
        {
            Player player = Spawn();
            HoldStill(player);
            // The free camera is found even on an inactive child, because of the includeInactive
            // flag.
            GodCam cam = player.GetComponentInChildren<GodCam>(true);
            player.xRot.rotation = Quaternion.Euler(0f, 90f, 0f);
            Frames(1);

            // Enabling the camera takes control from the player, and disabling it gives control
            // back.
            cam.enabled = true;
            Assert.False(player.GetComponent<HasControl>().hasControl);
            Vector3 start = cam.transform.position;
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);
            Input.Release(KeyCode.W);
            Vector3 flown = cam.transform.position - start;
            cam.enabled = false;

            // With the yaw at 90 degrees the view is +x. One second of W must fly more than 0.5
            // along x and drift along z by less than 5 percent of that.
            Assert.True(flown.x > 0.5f, flown.ToString());
            Assert.True(Mathf.Abs(flown.z) < 0.05f * flown.x, flown.ToString());
            Assert.True(player.GetComponent<HasControl>().hasControl);
            AssertNoExceptions();
        }

        [Fact]
        public void TheScreenshotToolFreezesTimeHidesTheHudAndCyclesItsCameras()
        {
            Player player = Spawn();
            HoldStill(player);
            var tool = new GameObject("ScreenShotTool").AddComponent<ScreenShotTool>();
            var rig = new GameObject("Rig");
            rig.transform.SetParent(tool.transform);
            rig.SetActive(false);
            // Cam0 sits under the inactive rig, and Cam1 and Cam2 sit directly under the tool.
            // After a frame, only Cam0 is still switched on.
            Camera[] cameras = Enumerable.Range(0, 3).Select(i =>
            {
                var c = new GameObject("Cam" + i).AddComponent<Camera>();
                c.transform.SetParent(i == 0 ? rig.transform : tool.transform);
                return c;
            }).ToArray();
            Frames(1);
            Assert.Equal(new[] { true, false, false }, cameras.Select(c => c.gameObject.activeSelf));

            Input.Press(KeyCode.B);
            Frames(1);
            // B freezes time, shows the rig, hides the inventory HUD, and places the rig 5 units
            // back along its own forward from the player's camera.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(rig.activeSelf);
            Assert.False(InventoryUI.instance.gameObject.activeSelf);
            Assert.Equal(player.m_playerCamera.transform.position - rig.transform.forward * 5f, rig.transform.position);
            // LeftArrow steps back from camera 0 and wraps to the last one, index 2 of 3.
            Input.Press(KeyCode.LeftArrow);
            Frames(1);
            Assert.Equal(new[] { false, false, true }, cameras.Select(c => c.gameObject.activeSelf));

            Frames(1);
            // A second press of B restores time scale 1, hides the rig and shows the HUD again.
            Input.Press(KeyCode.B);
            Frames(1);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(rig.activeSelf);
            Assert.True(InventoryUI.instance.gameObject.activeSelf);
            AssertNoExceptions();
        }
    }
}
