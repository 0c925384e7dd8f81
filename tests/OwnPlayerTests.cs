// The project's own classes, on the offline player of the start: the
// fortification blessing, chat, blessings that ride on bullets, the progress bar of a
// heal, status effects through the damage calls, a blinding light.
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds the offline scene, drives keys, frames and seconds through the engine loop,
    /// checks what the game's components did, and ends with AssertNoExceptions.
    /// </summary>
    public class OwnPlayerTests : PlayerSceneTest
    {
        /// <summary>
        /// Creates a child object with a single component T. SetParent with false keeps the child's
        /// local position, rotation and scale at their defaults, so the child sits at the parent's
        /// origin.
        /// </summary>
        private static T Part<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>The offline scene of the start: its player prefab holds the parts these tests look up
        /// (the blessing cooldowns and glorias, the chat with its input under the inventory screen, the
        /// screen effects).</summary>
        private static Player SpawnWithOwnParts()
        {
            Host.OfflineScene.Build();
            // One frame runs after the scene is built and before Player.localPlayer is read.
            Engine.RunFrame();
            return Player.localPlayer;
        }

        [Fact]
        public void ChatTypedByThePlayerShowsOverItsHeadWithoutTagsAndCensored()
        {
            Player player = SpawnWithOwnParts();
            // The chat's input field is looked up under the inventory screen, where the summary
            // above places it.
            TMP_InputField input = InventoryUI.instance.GetComponentInChildren<TMP_InputField>();

            // The first Return opens the chat. Two frames pass before inChat is checked.
            Input.Press(KeyCode.Return);
            Frames(2);
            Assert.True(TABGChat.inChat);
            // The text starts with a tag and contains a word the chat is expected to censor.
            input.text = "<b>gg, sh1t aim";
            // A second Return sends the line, closes the chat and empties the input field.
            Input.Press(KeyCode.Return);
            Frames(2);
            Assert.False(TABGChat.inChat);
            Assert.Equal("", input.text);
            // The popup over the player's head is read only after a second has passed.
            Engine.RunSeconds(1f);

            TMP_Text bubble = player.GetComponentInChildren<TABGChatPopup>().GetComponentInChildren<TMP_Text>();
            // Only the '<' of the tag is dropped, leaving "b>". The censored four-letter word
            // becomes four asterisks.
            Assert.Equal("b>gg, **** aim", bubble.text);
            AssertNoExceptions();
        }

        [Fact]
        public void AFortificationShieldRisesWhileThePlayerStandsAndBreaksIntoCooldownUnderFire()
        {
            Player player = SpawnWithOwnParts();
            HoldStill(player);
            GameObject prefab = AssetScope.Of(() =>
            {
                var go = new GameObject("Blessing of fortification2");
                // The 2 s cooldown is why the test later waits 2.1 s, just past it, before
                // expecting the shield back.
                go.AddComponent<Blessing_Object>().cooldown = 2f;
                var fortification = go.AddComponent<Blessing_Fortification>();
                // With a 0.5 s charge, the 60 frames below are enough for the shield to be fully
                // up.
                fortification.chargeTime = 0.5f;
                fortification.rimRend = Part<MeshRenderer>(go.transform, "Rim");
                fortification.rimRend.sharedMaterial = new Material((Shader)null);
                Transform pivot = new GameObject("Pivot").transform;
                pivot.SetParent(go.transform, false);
                // The pivot lifts the shield 1 m and moves it 3 m ahead in the blessing's local
                // space.
                pivot.localPosition = new Vector3(0f, 1f, 3f);
                var shield = Part<ProjectileHitSurfaceShield>(pivot, "Shield");
                // 50 health means the first 30-damage shot leaves 20, and the second 30 takes it
                // below zero.
                shield.health = 50f;
                // A 3 x 3 m collider, 0.2 m thick, gives Shoot's raycast something to hit at the
                // shield's position.
                shield.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 0.2f);
                shield.gameObject.AddComponent<CurveAnimation>();
                return go;
            });
            var curses = player.GetComponent<CurseHandler>();
            // The prefab is applied as a blessing rather than a curse. The shield is then read
            // from the applied blessing in currentBlessings, not from the prefab.
            curses.ApplyCurse(prefab.GetComponent<Curse>(), false, isCurse: false);
            Curse blessing = curses.currentBlessings[0];
            var shield = blessing.GetComponentInChildren<ProjectileHitSurfaceShield>();

            // TouchGround runs after every frame so the player stays on the ground for the whole
            // charge.
            for (int i = 0; i < 60; i++)
            {
                Engine.RunFrame();
                TouchGround(player);
            }
            // Fully risen means the In state, unit scale and the full 50 health.
            Assert.Equal(CurveAnimationUse.In, shield.GetComponent<CurveAnimation>().currentState);
            Assert.Equal(Vector3.one, shield.transform.localScale);
            Assert.Equal(50f, shield.GetCurrentHealth());

            // 50 minus 30 leaves 20, so the shield stays active.
            Shoot(shield.transform.position, 30f);
            Assert.True(shield.gameObject.activeSelf);
            // The second 30 exceeds the remaining 20. One frame later the shield object is
            // inactive.
            Shoot(shield.transform.position, 30f);
            Frames(1);
            Assert.False(shield.gameObject.activeSelf);

            // 2.1 s is 0.1 s past the 2 s cooldown, so the shield is active again with its health
            // back near 50.
            Engine.RunSeconds(2.1f);
            Assert.True(shield.gameObject.activeSelf);
            Assert.InRange(shield.GetCurrentHealth(), 49f, 50f);
            AssertNoExceptions();
        }

        /// <summary>A bullet hitting the point from 5 m further along +z.</summary>
        private static void Shoot(Vector3 point, float damage)
        {
            var bullet = new GameObject("Bullet").AddComponent<ProjectileHit>();
            bullet.damage = damage;
            // The drop-off curve is 1 everywhere from 0 to 1000, so the curve cannot lower the
            // damage at any distance in that range.
            bullet.damageDropOffCurve = AnimationCurve.Constant(0f, 1000f, 1f);
            // Hit gets an empty spawn list and an event with no listeners, so the hit spawns
            // nothing and calls nobody.
            bullet.objectsToSpawnOnHit = new ProjectileHitSpawn[0];
            bullet.hitEvent = new UnityEngine.Events.UnityEvent();
            Frames(1);
            // The ray starts 5 m along +z from the point and runs 10 m back along -z, so it meets
            // the first collider on that line in front of the point.
            Assert.True(Physics.Raycast(point + Vector3.forward * 5f, Vector3.back, out RaycastHit hit, 10f));
            bullet.Hit(hit);
        }

        [Fact]
        public void BlessingsPutTheirObjectOnTheNextBulletAndTheirHitSpawnsOnEveryBullet()
        {
            Player player = SpawnWithOwnParts();
            Gun gun = Arm(player);
            GameObject rider = AssetScope.Of(() => new GameObject("Rider"));
            GameObject spark = AssetScope.Of(() => new GameObject("Spark"));
            GameObject prefab = AssetScope.Of(() =>
            {
                var go = new GameObject("Blessing of riders3");
                go.AddComponent<Blessing_Object>();
                var toBullet = go.AddComponent<Blessing_AddObjectToBullet>();
                toBullet.objectToAdd = rider;
                // onlyOnce limits the rider to one bullet; the second shot below checks that it
                // carries none.
                toBullet.onlyOnce = true;
                // The spark is set to spawn on any hit and is expected on every bullet, not only
                // the first.
                go.AddComponent<Blessing_AddObjectToBulletHit>().objectsToAdd = new[] { new ProjectileHitSpawn { effectObject = spark, any = true } };
                return go;
            });
            player.GetComponent<CurseHandler>().ApplyCurse(prefab.GetComponent<Curse>(), false, isCurse: false);

            Input.Press(KeyCode.Mouse0);
            Frames(1);
            ProjectileHit first = Object.FindObjectOfType<ProjectileHit>();
            // The rider is expected as the bullet's last child. "(Clone)", which Instantiate adds
            // to the name, is stripped before comparing.
            Assert.Equal("Rider", first.transform.GetChild(first.transform.childCount - 1).name.Replace("(Clone)", ""));
            Assert.Contains(first.objectsToSpawnOnHit, s => s.effectObject == spark);
            // This is the child count of a bullet without the rider, and the second bullet must
            // match it.
            int childrenOfABullet = first.transform.childCount - 1;

            Frames(30);
            Input.Press(KeyCode.Mouse0);
            Frames(1);
            // The second bullet is whichever ProjectileHit in the scene is not the first.
            ProjectileHit second = System.Array.Find(Object.FindObjectsOfType<ProjectileHit>(), b => b != first);
            Assert.Equal(childrenOfABullet, second.transform.childCount);
            Assert.Contains(second.objectsToSpawnOnHit, s => s.effectObject == spark);
            // Two presses leave 28 rounds in the gun.
            Assert.Equal(28, gun.bullets);
            AssertNoExceptions();
        }

        [Fact]
        public void TheRiflesBoltKicksBackOnEachShotAndItsScopeRailStaysHiddenWithoutAScope()
        {
            // Resources are registered first so that LootDatabase can return the rifle pickup.
            Host.GameResources.Register();
            GameObject rifle = LootDatabase.Instance.GetDataEntry(Host.LootPrefabs.Rifle).pickup.gameObject;
            // Bolt and Rail are added to the database's rifle before the player spawns and is
            // armed, so the gun built from that rifle carries them.
            AssetScope.Of(() =>
            {
                var bolt = Part<MovingWeaponPart>(rifle.transform, "Bolt");
                bolt.movement = new Vector3(0f, 0f, -0.1f);
                // The curve weights the -0.1 z movement: 0 at 0 s, full at 0.05 s, back to 0 at
                // 0.2 s.
                bolt.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.05f, 1f), new Keyframe(0.2f, 0f));
                Part<Railing>(rifle.transform, "Rail");
                return rifle;
            });
            Player player = SpawnWithOwnParts();
            Gun gun = Arm(player);
            Transform bolt = gun.GetComponentInChildren<MovingWeaponPart>().transform;
            // Passing true includes inactive children, which is needed because the rail is
            // expected to be hidden.
            Assert.False(gun.GetComponentInChildren<Railing>(true).gameObject.activeSelf);

            Input.Press(KeyCode.Mouse0);
            Frames(4);
            // Four frames after the shot the bolt must be more than halfway through its 0.1 m
            // travel.
            Assert.True(bolt.localPosition.z < -0.05f);
            Engine.RunSeconds(0.3f);
            // 0.3 s is past the curve's end at 0.2 s, so the bolt is back at z = 0 to four
            // decimals.
            Assert.Equal(0f, bolt.localPosition.z, 4);
            AssertNoExceptions();
        }

        [Fact]
        public void ARemotePlayersSemiShotFiresOnceAndAFullAutoStopFiresNothing()
        {
            SpawnWithOwnParts();
            // The dummy stands at x = 3, apart from the local player, and the ammo and rifle are
            // dropped just ahead of it.
            Player remote = Object.Instantiate(Host.PlayerPrefab.BuildDummy(), new Vector3(3f, 0f, 0f), Quaternion.identity).GetComponent<Player>();
            Frames(1);
            remote.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.RifleAmmo, new Vector3(3f, 0.2f, 1f)));
            remote.m_interactionHandler.PickUp(Drop(Host.LootPrefabs.Rifle, new Vector3(3f, 0.2f, 2f)));
            // One second passes so the picked-up rifle can be equipped and loaded before its round
            // count is read.
            Engine.RunSeconds(1f);
            Gun gun = remote.m_weaponHandler.rightWeapon.gun;
            int loaded = gun.bullets;

            // Semi combined with UseBulletEffect must spend exactly one round.
            remote.input.NetworkShoot(FiringMode.Semi | FiringMode.UseBulletEffect);
            Frames(1);
            Assert.Equal(loaded - 1, gun.bullets);

            Engine.RunSeconds(0.5f);
            // FullAutoStop must spend none, so the count stays at one below the loaded count.
            remote.input.NetworkShoot(FiringMode.FullAutoStop);
            Frames(1);
            Assert.Equal(loaded - 1, gun.bullets);
            AssertNoExceptions();
        }

        [Fact]
        public void APlayerForcedThroughAWallFrameAfterFrameIsPutDownBehindABlackScreen()
        {
            Player player = SpawnWithOwnParts();
            Transform hip = player.m_hip.transform;
            // The guard is put on the hip and only checks the Map layer, which is why the wall is
            // given that layer.
            hip.gameObject.AddComponent<MakeSureIDontGoThroughThings>().mask = LayerMask.GetMask("Map");
            var wall = new GameObject("Wall");
            wall.layer = LayerMask.NameToLayer("Map");
            wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.2f);
            // The wall is 0.2 m thick and stands 0.5 m ahead of the hip along +z.
            wall.transform.position = hip.position + Vector3.forward * 0.5f;
            Image black = player.GetComponentInChildren<BlackScreen>().img;
            Frames(1);

            // In each of 15 frames the hip is pushed 0.5 m past the wall. Afterwards the hip must
            // be back on the near side, with the player still up and no black screen.
            for (int i = 0; i < 15; i++)
            {
                hip.position = wall.transform.position + Vector3.forward * 0.5f;
                Engine.RunFrame();
            }
            Assert.True(hip.position.z < wall.transform.position.z);
            Assert.False(player.m_playerDeath.isDown);
            Assert.False(black.enabled);

            // The sixteenth push puts the player down and turns on the black screen. The screen is
            // expected off again 1.2 s later.
            hip.position = wall.transform.position + Vector3.forward * 0.5f;
            Engine.RunFrame();
            Assert.True(player.m_playerDeath.isDown);
            Assert.True(black.enabled);
            Engine.RunSeconds(1.2f);
            Assert.False(black.enabled);
            AssertNoExceptions();
        }

        [Fact]
        public void LookingAtABlessingPickupShowsItsStatLinesColouredByTheirSign()
        {
            Player player = SpawnWithOwnParts();
            GameObject blessing = AssetScope.Of(() =>
            {
                var go = new GameObject("Blessing of haste2");
                // The first line joins amount and value with a space into "+20% speed" and leaves
                // isPositive unset; the test expects it in the positive colour. The second uses
                // specificText and is marked negative.
                go.AddComponent<Blessing_Object>().statDescriptions = new[]
                {
                    new CurseStatDescription { amount = "+20%", value = "speed" },
                    new CurseStatDescription { specificText = "Slower reloads", isPositive = false },
                };
                return go;
            });
            // The bandage lies 1.5 m from the camera along xRot's forward, so the Aim call below
            // points at it.
            Pickup pickup = Drop(Host.LootPrefabs.Bandage, player.m_playerCamera.transform.position + player.xRot.forward * 1.5f);
            // BlessingPickup makes the dropped item stand for the blessing prefab, so its stat
            // lines are shown.
            pickup.gameObject.AddComponent<BlessingPickup>().currentBlessing = blessing.GetComponent<Curse>();

            // The panel is built inactive. Its components' Awake is deferred until
            // SetActive(true), by which time every field below is assigned.
            GameObject info = Host.Ui.Object(null, "PickupInfo", active: false);
            Transform panel = Host.Ui.Object(info.transform, "Panel").transform;
            Host.Ui.Object(panel, "Target");
            Host.Ui.Add<CurveAnimation>(info.transform, "Card");
            var stats = Host.Ui.Add<BlessingStatsHover>(info.transform, "Stats");
            stats.lineTemplate = Host.Ui.Text(stats.transform, "Line");
            stats.lineTemplate.gameObject.SetActive(false);
            var pickupInfo = info.AddComponent<PickupInfoObject>();
            pickupInfo.interaction = player.m_interactionHandler;
            pickupInfo.mainPanel = panel.GetComponent<RectTransform>();
            pickupInfo.nameText = Host.Ui.Text(info.transform, "Name");
            pickupInfo.reviewText = Host.Ui.Text(info.transform, "Review");
            pickupInfo.ammoText = Host.Ui.Text(info.transform, "Ammo");
            pickupInfo.ammoIcon = Host.Ui.Add<Image>(info.transform, "AmmoIcon");
            pickupInfo.itemIcon = Host.Ui.Add<Image>(info.transform, "ItemIcon");
            pickupInfo.starParent = Host.Ui.Object(info.transform, "Stars").transform;
            info.SetActive(true);

            Aim(player, pickup.transform.position);
            Frames(2);

            // The hidden line template is left out, so only the lines cloned from it are compared.
            TextMeshProUGUI[] lines = System.Array.FindAll(stats.GetComponentsInChildren<TextMeshProUGUI>(), l => l != stats.lineTemplate);
            Assert.Equal(new[] { "+20% speed", "Slower reloads" }, System.Array.ConvertAll(lines, l => l.text));
            Assert.Equal(stats.positiveColor, lines[0].color);
            Assert.Equal(stats.negativeColor, lines[1].color);
            // The review text is expected hidden when the pickup holds a blessing.
            Assert.False(pickupInfo.reviewText.gameObject.activeSelf);
            AssertNoExceptions();
        }

        [Fact]
        public void TheAltarsBlessingGridShowsTheRolledBlessingsAndPointingAtOneShowsItsStats()
        {
            SpawnWithOwnParts();
            // The menu is built inactive for the same reason: every field is set before it is
            // enabled.
            var menuObject = Host.Ui.Object(null, "BlessingsMenu", active: false);
            var menu = menuObject.AddComponent<BlessingsMenu>();
            Transform screen = Host.Ui.Object(menuObject.transform, "Screen").transform;
            menu.menuObject = Host.Ui.Object(screen, "Menu");
            menu.slotsObject = Host.Ui.Object(screen, "Slots");
            menu.reviveObject = Host.Ui.Object(screen, "Revive");
            menu.cleanseObject = Host.Ui.Object(screen, "Cleanse");
            menu.blessingsObject = Host.Ui.Object(screen, "Blessings");
            menu.gridObject = Host.Ui.Object(menu.blessingsObject.transform, "Grid");
            // Blue is the colour the Rare cell's image is expected to take.
            menu.rareColor = Color.blue;
            // Each cell has its own Image, a Ball child holding a BGRID image, and Rarity and
            // BlessingName texts. The test reads Rarity back by that name.
            BlessingButton[] cells = new BlessingButton[2];
            for (int i = 0; i < cells.Length; i++)
            {
                Button cell = Host.Ui.Add<Button>(menu.gridObject.transform, "Cell" + i);
                cell.gameObject.AddComponent<Image>();
                Host.Ui.Add<Image>(Host.Ui.Object(cell.transform, "Ball").transform, "BGRID");
                Host.Ui.Text(cell.transform, "Rarity");
                Host.Ui.Text(cell.transform, "BlessingName");
                cells[i] = cell.gameObject.AddComponent<BlessingButton>();
            }
            menu.blessingStatsHover = Host.Ui.Add<BlessingStatsHover>(screen, "Stats");
            menu.blessingStatsHover.lineTemplate = Host.Ui.Text(menu.blessingStatsHover.transform, "Line");
            menu.blessingStatsHover.lineTemplate.gameObject.SetActive(false);
            Curse swift = AssetScope.Of(() =>
            {
                var go = new GameObject("Blessing of swiftness2");
                var curse = go.AddComponent<Blessing_Object>();
                curse.curseName = "Rare swiftness";
                curse.rarity = Curse.Rarity.Rare;
                curse.statDescriptions = new[] { new CurseStatDescription { amount = "+10%", value = "speed" } };
                return go;
            }).GetComponent<Curse>();
            // The first roll is null, so cell 0 is expected to stay without a blessing and to show
            // no stats on hover.
            menu.randomRolledBlessings = new Curse[] { null, swift };
            menuObject.SetActive(true);
            Frames(1);

            // The rolled blessings fill the cells in order: cell 0 gets the null roll and cell 1
            // gets swift.
            menu.GoToBlessings();
            Assert.Null(cells[0].myBlessing);
            Assert.Same(swift, cells[1].myBlessing);
            Assert.Equal("Rare", cells[1].transform.Find("Rarity").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(Color.blue, cells[1].GetComponent<Image>().color);

            // The pointer handlers are called directly with null event data.
            cells[0].OnPointerEnter(null);
            Assert.False(menu.blessingStatsHover.gameObject.activeSelf);
            cells[1].OnPointerEnter(null);
            Assert.True(menu.blessingStatsHover.gameObject.activeSelf);
            // Hovering moves the stats panel onto the hovered cell.
            Assert.Equal(cells[1].transform.position, menu.blessingStatsHover.transform.position);
            Assert.Contains(menu.blessingStatsHover.GetComponentsInChildren<TextMeshProUGUI>(), l => l.text == "+10% speed");
            cells[1].OnPointerExit(null);
            Assert.False(menu.blessingStatsHover.gameObject.activeSelf);
            AssertNoExceptions();
        }

        [Fact]
        public void TheProgressBarFillsWhileAHealRunsAndStaysEmptyOnceItIsCanceled()
        {
            Player player = SpawnWithOwnParts();
            HoldStill(player);
            var bar = InventoryUI.instance.GetComponentInChildren<ProgressBar>();
            // The player is damaged first, so the heal has health to restore.
            player.m_playerDeath.TakeDamage(Vector3.up * 80f, player.m_hip.transform.position);

            // Half a second into a 2 s heal, the fill is expected near 0.5 / 2 = 0.25, checked
            // between 0.2 and 0.3.
            player.m_healing.StartHealing(30f, 2f);
            Engine.RunSeconds(0.5f);
            Assert.True(bar.isProgressing);
            Assert.InRange(bar.fill.fillAmount, 0.2f, 0.3f);

            // Moving the player cancels the heal. The bar empties, shows "Canceled", and the
            // message clears within 1.1 s.
            player.MovePlayer(Vector3.forward * 2f, true);
            Frames(5);
            Assert.False(bar.isProgressing);
            Assert.Equal(0f, bar.fill.fillAmount);
            Assert.Equal("Canceled", bar.messageText.text);
            Engine.RunSeconds(1.1f);
            Assert.Equal("", bar.messageText.text);
            AssertNoExceptions();
        }

        [Fact]
        public void ASlowEffectSlowsThePlayerForItsTimeAndFireBurnsItsDamageOverItsTime()
        {
            Player player = SpawnWithOwnParts();
            HoldStill(player);
            var effects = player.GetComponentInChildren<PlayerEffects>();

            // The slow halves speed for 1 s, and the fire deals 30 over 2 s.
            effects.CallNetworkedMiscEffect(PlayerEffectType.MovementSlow, 0.5f, 1f);
            effects.CallNetworkedMiscEffect(PlayerEffectType.Fire, 30f, 2f);
            Engine.RunSeconds(0.5f);
            Assert.Equal(0.5f, player.stats.speedMultiplier);

            // At 2.5 s both the 1 s slow and the 2 s fire are over. With multiplier m, the health
            // range runs from 100 - 30m up to 100 - 26.25m + 0.01.
            Engine.RunSeconds(2f);
            Assert.Equal(1f, player.stats.speedMultiplier);
            // Eight ticks of an eighth each, the last of which may fall after the end of the time.
            Assert.InRange(player.m_playerDeath.health, 100f - 30f * PlayerDeath.globalDmgMultiplier, 100f - 30f * 7f / 8f * PlayerDeath.globalDmgMultiplier + 0.01f);
            AssertNoExceptions();
        }

        [Fact]
        public void ABlindingLightWhitesOutTheViewOfAPlayerFacingItAndTheGlareWearsOff()
        {
            Player player = SpawnWithOwnParts();
            Transform view = player.m_playerCamera.transform;
            var light = new GameObject("Flashbang").AddComponent<BlindingLightEffect>();
            // The light sits 4 m ahead of the camera and faces back toward it.
            light.transform.position = view.position + view.forward * 4f;
            light.transform.rotation = Quaternion.LookRotation(-view.forward);
            // Both angle curves are 1 from 0 to 180, so neither can weaken the effect.
            light.aoeCurve = AnimationCurve.Constant(0f, 180f, 1f);
            light.lookAtCurve = AnimationCurve.Constant(0f, 180f, 1f);
            // The range curve falls from 1 at 0 m to 0 at 8 m, giving 0.5 at the light's 4 m
            // distance.
            light.rangeCurve = AnimationCurve.Linear(0f, 1f, 8f, 0f);
            light.amount = 4f;
            Image overlay = player.GetComponentInChildren<StunEffect>().overlay;

            // One frame after Blind, the overlay is on at full alpha. It is expected off again 2.2
            // s later.
            light.Blind();
            Frames(1);
            Assert.True(overlay.enabled);
            Assert.Equal(1f, overlay.color.a);

            Engine.RunSeconds(2.2f);
            Assert.False(overlay.enabled);
            AssertNoExceptions();
        }
    }
}
