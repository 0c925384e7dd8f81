// The player prefab: the ragdoll body, the camera rig and the components on the root that the
// player's code looks up, with the serialized values a prefab file would hold.
using FMODUnity;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Host
{
    public static class PlayerPrefab
    {
        // Animation states (SetAnimationByInput): 0 idle, 1 sprint, 2 walk, 3 air, 4 strafe/back,
        // 5 prone, 6 crouch, 7 downed.
        private const int States = 8;

        /// <summary>Builds the player prefab (an asset); inventoryUi is the InventoryUI prefab the
        /// local player instantiates outside the main menu.</summary>
        public static GameObject Build(GameObject inventoryUi) => Build("Player", inventoryUi, true);

        /// <summary>A training dummy: the same player, never controlled.</summary>
        public static GameObject BuildDummy() => Build("Dummy", null, false);

        private static GameObject Build(string name, GameObject inventoryUi, bool control) => AssetScope.Of(() =>
        {
            var root = new GameObject(name);
            var hasControl = root.AddComponent<HasControl>();
            hasControl.objectsToRemove = new GameObject[0];
            hasControl.hasControl = control;
            hasControl.isDummy = !control;
            var player = root.AddComponent<Player>();
            player.stats = new CharacterStatMods();
            Fields.Set(player, "m_inventoryPrefab", inventoryUi);

            Transform model = AssetScope.Child(root.transform, "TabsUnit").transform;
            Body body = BuildBody(root.transform, LootPrefabs.HitEffect());
            player.bodyDamagable = body.Torso.GetComponent<Damagable>();
            player.headDamagable = body.Head.GetComponent<Damagable>();
            BuildCameraRig(root.transform, body);
            BuildEffects(root.transform);
            BuildBlessingsMenu(root.transform);
            BuildCurseVisual(root.transform);
            AssetScope.Child(model, "Eyes").AddComponent<Eyes>();
            var swapper = root.AddComponent<PlayerMaterialSwapper>();
            Fields.Set(swapper, "m_normalRenderer", Skin(model, "Unit"));
            Fields.Set(swapper, "m_buffRenderer", Skin(model, "BuffUnit"));
            model.Find("BuffUnit").gameObject.SetActive(false);
            BuildArmature(model);
            BuildLootArm(root.transform, body);
            AssetScope.Child(root.transform, "SpawnRotation").AddComponent<PlayerSpawnRotationFixer>();

            root.AddComponent<StandingDataHandler>();
            root.AddComponent<MovementDataHandler>();
            root.AddComponent<AnimationHandler>().animationStates = new IntString[0];
            root.AddComponent<InputHandler>();
            root.AddComponent<Strength>();
            root.AddComponent<Swimming>();
            root.AddComponent<Sitting>();
            root.AddComponent<Holding>().grabForce = 1f;
            root.AddComponent<WeaponHandler>();
            var interaction = root.AddComponent<InteractionHandler>();
            interaction.groundLayerMask = LayerMask.GetMask("Default", "Map", "Terrain");
            // A thrown item's path meets the map, not the item itself (pickups are on Default).
            interaction.m_throwingMask = LayerMask.GetMask("Map", "Terrain");
            Fields.Sounds(interaction, "Player");
            Fields.Set(interaction, "m_Camera", root.GetComponentInChildren<PlayerCamera>(true).GetComponent<Camera>());
            root.AddComponent<Healing>();
            var gear = root.AddComponent<CharacterGearHandler>();
            Fields.Set(gear, "m_transformHead", body.Head.transform);
            Fields.Set(gear, "m_transformTorso", body.Torso.transform);
            Fields.Set(gear, "m_transformFootLeft", root.GetComponentInChildren<FootLeft>().transform);
            Fields.Set(gear, "m_transformFootRight", root.GetComponentInChildren<FootRight>().transform);
            root.AddComponent<PlayerDeath>();
            root.AddComponent<ReachOutBehaviour>();
            root.AddComponent<Resurection>();
            root.AddComponent<AltarReviveHandler>();
            root.AddComponent<RigidbodyHolder>();
            root.AddComponent<SetRigidbodySettings>().maxAngular = 20f;
            root.AddComponent<RagdollHandler>();
            root.AddComponent<PhysicsEffects>();
            // Puts time back to its normal pace as the player starts (the menu's intro slows it down).
            root.AddComponent<TimeHandler>();
            Fields.Sounds(root.AddComponent<PlayerSounds>(), "Player");
            root.AddComponent<DamageEffects>();

            var movement = root.AddComponent<MovementHandler>();
            // The push per step for each animation state, as an acceleration on every body part.
            movement.animationForceAmounts = new[] { 0f, 9f, 6f, 2f, 4f, 1.5f, 3f, 1f };
            movement.jumpCurve = AssetScope.Curve(0f, 1f, 0.25f, 0f);
            movement.jumpForce = 3000f;
            movement.movementDamageCurve = AssetScope.Curve(0f, 1f, 100f, 0.2f);

            root.AddComponent<Gravity>().scalingGravity = 40f;
            var balance = root.AddComponent<Balance>();
            balance.balanceForce = Filled(States, 10f);
            balance.footCenterForces = Filled(States, 5f);
            var standing = root.AddComponent<Standing>();
            standing.rigsToLift = new[]
            {
                new RigidbodyMovment { rig = body.Head, force = 20f },
                new RigidbodyMovment { rig = body.Torso, force = 20f },
                new RigidbodyMovment { rig = body.Hip.GetComponent<Rigidbody>(), force = 20f }
            };
            standing.animationLiftCurves = new AnimationCurve[States];
            for (int i = 0; i < States; i++) standing.animationLiftCurves[i] = AssetScope.Curve(0f, 2f, 1f, 0.5f, 2f, 0f);
            standing.forceCapCurve = AssetScope.Curve(0f, 1f);
            var steps = root.AddComponent<StepHandler>();
            steps.steps = new Step[States];
            for (int i = 0; i < States; i++) steps.steps[i] = new Step { minTime = 0.3f, minAngle = 0f };
            var rotation = root.AddComponent<RotationHandler>();
            rotation.rotationTorque = 50f;
            rotation.clamp = 1f;
            root.AddComponent<SetAnimationByInput>();
            var skydiving = root.AddComponent<Skydiving>();
            // In the dive every part falls, shakes and is pushed along alike (the parts are not jointed, so
            // the same forces keep them together).
            RigidbodyMovment[] parts = System.Array.ConvertAll(body.Hip.transform.parent.GetComponentsInChildren<Rigidbody>(), r => new RigidbodyMovment { rig = r, force = 1f });
            skydiving.rigs = parts;
            skydiving.rigsToMove = parts;
            skydiving.rigsToLift = new RigidbodyMovment[0];
            skydiving.downwardsControlCurve = AssetScope.Curve(0f, 0f, 1f, 1f);
            skydiving.enabled = false;
            root.AddComponent<CurseHandler>();
            root.AddComponent<PlayerKnockback>();
            root.AddComponent<WeaponDebugger>().ammo = new GameObject[0];
            return root;
        });

        private sealed class Body
        {
            public Hip Hip;
            public Rigidbody Torso;
            public Rigidbody Head;
        }

        /// <summary>Body/Rigidbodies: the ragdoll's parts, side by side, each with its body,
        /// collider, drag handler and damagable.</summary>
        private static Body BuildBody(Transform root, GameObject hitEffect)
        {
            GameObject bodyObject = AssetScope.Child(root, "Body");
            bodyObject.AddComponent<PlayerStaticAnimations>();
            Transform parts = AssetScope.Child(bodyObject.transform, "Rigidbodies").transform;
            parts.gameObject.AddComponent<RigidbodyToggler>().scaleCurve = AssetScope.Curve(0f, 0.5f, 1f, 1f);
            var body = new Body();
            body.Hip = Part<Hip>(parts, new Vector3(0f, 1f, 0f), 10f, new Vector3(0.35f, 0.25f, 0.25f));
            body.Torso = Part<Torso>(parts, new Vector3(0f, 1.4f, 0f), 15f, new Vector3(0.4f, 0.45f, 0.25f)).GetComponent<Rigidbody>();
            body.Torso.GetComponent<Damagable>().isMainDamagableOnBody = true;
            body.Torso.gameObject.AddComponent<GroundPickup>().layerMask = LayerMask.GetMask("Default");
            body.Head = Part<Head>(parts, new Vector3(0f, 1.85f, 0f), 5f, new Vector3(0.3f, 0.3f, 0.3f)).GetComponent<Rigidbody>();
            body.Head.GetComponent<Damagable>().multiplier = 2f;
            // The parts are not jointed: the torso and head are pulled to their heights above the hip, gently
            // enough that a limp body (tased, dead) lies flat.
            foreach (Rigidbody part in new[] { body.Torso, body.Head })
            {
                var upright = part.gameObject.AddComponent<StayUpright>();
                upright.target = body.Hip.transform;
                upright.force = 10f;
            }
            Part<ArmLeft>(parts, new Vector3(-0.35f, 1.45f, 0f), 3f, new Vector3(0.12f, 0.35f, 0.12f));
            Part<ArmRight>(parts, new Vector3(0.35f, 1.45f, 0f), 3f, new Vector3(0.12f, 0.35f, 0.12f));
            Hand<HandLeft>(parts, new Vector3(-0.35f, 1.1f, 0f), hitEffect);
            Hand<HandRight>(parts, new Vector3(0.35f, 1.1f, 0f), hitEffect);
            Part<LegLeft>(parts, new Vector3(-0.15f, 0.7f, 0f), 5f, new Vector3(0.15f, 0.4f, 0.15f));
            Part<LegRight>(parts, new Vector3(0.15f, 0.7f, 0f), 5f, new Vector3(0.15f, 0.4f, 0.15f));
            AnimationObject kneeLeft = Stepping(Part<KneeLeft>(parts, new Vector3(-0.15f, 0.35f, 0f), 4f, new Vector3(0.13f, 0.35f, 0.13f)), true);
            AnimationObject kneeRight = Stepping(Part<KneeRight>(parts, new Vector3(0.15f, 0.35f, 0f), 4f, new Vector3(0.13f, 0.35f, 0.13f)), false);
            FootSteps(kneeLeft, Foot<FootLeft>(parts, new Vector3(-0.15f, 0.08f, 0.05f)));
            FootSteps(kneeRight, Foot<FootRight>(parts, new Vector3(0.15f, 0.08f, 0.05f)));
            return body;
        }

        private static T Part<T>(Transform parent, Vector3 position, float mass, Vector3 size) where T : Component
        {
            GameObject go = AssetScope.Child(parent, typeof(T).Name, position);
            T part = go.AddComponent<T>();
            var rig = go.AddComponent<Rigidbody>();
            rig.mass = mass;
            rig.drag = 7f;
            rig.angularDrag = 7f;
            go.AddComponent<BoxCollider>().size = size;
            go.AddComponent<DragHandler>();
            go.AddComponent<Damagable>();
            return part;
        }

        /// <summary>A lower leg that steps: while moving, the leg whose turn it is (StepHandler)
        /// swings along the input direction and lifts, the other pushes back.</summary>
        private static AnimationObject Stepping(Component knee, bool left)
        {
            var step = knee.gameObject.AddComponent<AnimationObject>();
            step.isLeft = left;
            step.animations = new PhysicsAnimation[States];
            for (int i = 0; i < States; i++)
            {
                step.animations[i] = new PhysicsAnimation
                {
                    forwardForce = new Vector3(0f, 5f, 20f),
                    backwardsForce = new Vector3(0f, 0f, -10f),
                    forceSpace = PhysicsAnimation.ForceSpace.InputDirection
                };
            }
            return step;
        }

        /// <summary>The knee's steps switch its own foot's ground check: forward lifts the foot,
        /// backwards puts it down, so that it may sound again as it touches the ground.</summary>
        private static void FootSteps(AnimationObject knee, CollisionChecker foot)
        {
            UnityEventTools.AddBoolPersistentListener(knee.switchToForwardEvent, foot.SwitchActive, false);
            UnityEventTools.AddBoolPersistentListener(knee.switchToBackwardsEvent, foot.SwitchActive, true);
        }

        /// <summary>A hand: its first child is the grab point that holding and reaching pull at;
        /// it punches when nothing is held.</summary>
        private static void Hand<T>(Transform parent, Vector3 position, GameObject hitEffect) where T : Component
        {
            T hand = Part<T>(parent, position, 1f, new Vector3(0.1f, 0.1f, 0.1f));
            AssetScope.Child(hand.transform, "GrabPoint", new Vector3(0f, -0.08f, 0f)).AddComponent<ForcePosition>();
            var punch = hand.gameObject.AddComponent<MeleeWeapon>();
            punch.animationCurve = AssetScope.Curve(0f, 0f, 0.2f, 1f, 1f, 0f);
            punch.force = 30f;
            punch.damageOnHit = 10f;
            punch.forceOnHit = 500f;
            punch.cd = 0.4f;
            punch.swingTime = 0.3f;
            punch.playerHitEffect = hitEffect;
            Fields.Sounds(hand.gameObject.AddComponent<MeleeSFX>(), "Punch");
        }

        private static CollisionChecker Foot<T>(Transform parent, Vector3 position) where T : Component
        {
            T foot = Part<T>(parent, position, 2f, new Vector3(0.12f, 0.1f, 0.25f));
            CollisionChecker checker = foot.gameObject.AddComponent<CollisionChecker>();
            checker.playFootSound = true;
            return checker;
        }

        /// <summary>The camera rig: CameraMovement follows the head; the yaw (RotateByMouseInput)
        /// and pitch (MouseYLook) pivots carry the movement direction, the holding points and the
        /// camera with its listener and post-processing.</summary>
        private static void BuildCameraRig(Transform root, Body body)
        {
            GameObject rig = AssetScope.Child(root, "CameraRig", body.Head.transform.localPosition);
            var movement = rig.AddComponent<CameraMovement>();
            movement.bobberTarget = body.Head.transform;
            movement.positionTarget = body.Head.transform;
            movement.m_truckMask = LayerMask.GetMask("Default");
            rig.AddComponent<GodCam>().enabled = false;
            Transform pivot = AssetScope.Child(rig.transform, "Pivot").transform;
            movement.pivot = pivot;

            // The shake rests at the rig's own rotation (world forward and up), so it sits above the
            // look pivots and turns the view with it.
            GameObject shake = AssetScope.Child(pivot, "Shake");
            shake.AddComponent<PositionShake>();
            // A soft spring: at 50 steps a second the default pull overshoots more each swing.
            shake.AddComponent<WobbleShake>().movementMultiplier = 0.2f;

            GameObject yaw = AssetScope.Child(shake.transform, "XRot");
            var x = yaw.AddComponent<TABG.RotateByMouseInput>();
            x.useX = true;
            x.xSpace = TABG.RotateByMouseInput.XSpace.world;
            x.xVector = Vector3.up;
            x.needControl = true;
            x.needAlive = true;
            yaw.AddComponent<IgnoreLocalAxis>();
            AssetScope.Child(yaw.transform, "RotationTarget", new Vector3(0f, 0f, 1f)).AddComponent<RotationTarget>();

            GameObject pitch = AssetScope.Child(yaw.transform, "YRot");
            pitch.AddComponent<TABG.MouseYLook>();
            AssetScope.Child(pitch.transform, "HoldingBase", new Vector3(0f, -0.3f, 0f)).AddComponent<HoldingBaseTransform>();
            AssetScope.Child(pitch.transform, "GrabbingBase", new Vector3(0f, -0.3f, 0f)).AddComponent<GrabbingBaseTransform>();

            var recoil = pivot.gameObject.AddComponent<TABG.CameraRecoil>();
            recoil.xRotation = yaw.transform;
            recoil.yRotation = pitch.transform;

            GameObject cameraObject = AssetScope.Child(pitch.transform, "PlayerCamera");
            cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<StudioListener>();
            cameraObject.AddComponent<PostProcessingBehaviour>();
            var playerCamera = cameraObject.AddComponent<PlayerCamera>();
            Fields.Set(playerCamera, "defaultPost", ScriptableObject.CreateInstance<PostProcessingProfile>());
            Fields.Set(playerCamera, "uiPost", ScriptableObject.CreateInstance<PostProcessingProfile>());
            Fields.Set(playerCamera, "waterPost", ScriptableObject.CreateInstance<PostProcessingProfile>());

            GameObject characterCamera = AssetScope.Child(rig.transform, "UICharacterCamera", new Vector3(0f, 0f, 2f));
            characterCamera.AddComponent<Camera>().enabled = false;
            characterCamera.AddComponent<UICharacterCamera>();
        }

        /// <summary>A skinned body mesh of the model, blank.</summary>
        private static SkinnedMeshRenderer Skin(Transform model, string name)
        {
            var skin = AssetScope.Child(model, name).AddComponent<SkinnedMeshRenderer>();
            skin.sharedMaterial = new Material(Shader.Find("Standard")) { name = name };
            return skin;
        }

        /// <summary>The model's bones that skinned gear is stitched onto, by name.</summary>
        private static void BuildArmature(Transform model)
        {
            Transform armature = AssetScope.Child(model, "Armature").transform;
            Transform hips = AssetScope.Child(armature, "Hips", new Vector3(0f, 1f, 0f)).transform;
            Transform spine = AssetScope.Child(hips, "Spine", new Vector3(0f, 0.4f, 0f)).transform;
            AssetScope.Child(spine, "Head", new Vector3(0f, 0.45f, 0f));
            AssetScope.Child(hips, "Leg.L", new Vector3(-0.15f, -0.3f, 0f));
            AssetScope.Child(hips, "Leg.R", new Vector3(0.15f, -0.3f, 0f));
        }

        /// <summary>The arm that reaches for a pickup and drags it home before it goes into the inventory.</summary>
        private static void BuildLootArm(Transform root, Body body)
        {
            GameObject arm = AssetScope.Child(root, "LootArm", body.Torso.transform.localPosition);
            var lootArm = arm.AddComponent<PlayerLootArm>();
            GameObject armObject = AssetScope.Child(arm.transform, "Arm");
            armObject.AddComponent<KeepRelativePos>().target = body.Torso.transform;
            lootArm.armObject = armObject;
            lootArm.shoulder = armObject.transform;
            lootArm.handTransform = AssetScope.Child(armObject.transform, "Hand", new Vector3(0.35f, -0.3f, 0f)).transform;
            lootArm.armParts = new Transform[0];
        }

        /// <summary>The altar menu (blessings, cleansing, team revive): its first child is the
        /// panel that opens, with the button that closes it; the menus under it fill in from the
        /// network player when shown.</summary>
        private static void BuildBlessingsMenu(Transform root)
        {
            Transform menuRoot = Ui.Object(root, "BlessingsMenu").transform;
            var menu = menuRoot.gameObject.AddComponent<BlessingsMenu>();
            Transform panel = Ui.Object(menuRoot, "Panel").transform;
            menu.menuObject = Ui.Object(panel, "Menu");
            menu.blessingsObject = Ui.Object(panel, "Blessings");
            menu.slotsObject = Ui.Object(panel, "Slots");
            menu.gridObject = Ui.Object(menu.blessingsObject.transform, "Grid");
            menu.slotsGrid = Ui.Object(menu.slotsObject.transform, "Grid");
            menu.cleanseObject = Ui.Object(panel, "Cleanse");
            var cleanse = menu.cleanseObject.AddComponent<CleansingMenuUI>();
            Fields.Set(cleanse, "m_Grid", Ui.Object(menu.cleanseObject.transform, "Grid").transform);
            Fields.Set(menu, "m_CleansingGrid", menu.cleanseObject.transform.Find("Grid"));
            menu.reviveObject = Ui.Object(panel, "Revive");
            var revive = menu.reviveObject.AddComponent<RessurcetPlayerMenuUI>();
            Fields.Set(revive, "m_Grid", Ui.Object(menu.reviveObject.transform, "Grid").transform);
            // The cell both pages copy into their grid, one for each curse or dead team mate: a button (an
            // asset of its own) showing the name.
            GameObject cell = Ui.Button(null, "Cell", "").gameObject;
            Fields.Set(cleanse, "m_cell", cell);
            Fields.Set(revive, "m_cell", cell);
            MenuButton(panel, "Close", menu.Close);
            var hover = Ui.Add<BlessingStatsHover>(panel, "StatsHover");
            hover.lineTemplate = Ui.Text(hover.transform, "Line");
            menu.blessingStatsHover = hover;
            Fields.Set(menu, "m_BlessButton", MenuButton(menu.menuObject.transform, "Bless", menu.GoToBlessings));
            Fields.Set(menu, "m_CleanseButton", MenuButton(menu.menuObject.transform, "Cleanse", menu.GoToCleanse));
            Fields.Set(menu, "m_ReviveButton", MenuButton(menu.menuObject.transform, "Revive", menu.GoToRevive));
            for (int i = 0; i < 3; i++)
            {
                BlessingCell(menu.gridObject.transform, "Blessing" + i);
                BlessingCell(menu.slotsGrid.transform, "Slot" + i);
            }
            foreach (GameObject page in new[] { menu.blessingsObject, menu.slotsObject, menu.cleanseObject, menu.reviveObject })
            {
                page.SetActive(false);
            }
            panel.gameObject.SetActive(false);
        }

        private static UnityEngine.UI.Button MenuButton(Transform parent, string name, UnityEngine.Events.UnityAction action)
        {
            UnityEngine.UI.Button button = Ui.Button(parent, name);
            Scenes.Wire(button, action);
            return button;
        }

        /// <summary>A cell of the menu's blessing or slot grid: the blessing it shows, its rarity and
        /// name, and its inner background.</summary>
        private static void BlessingCell(Transform grid, string name)
        {
            GameObject cell = Ui.Button(grid, name).gameObject;
            cell.AddComponent<BlessingButton>();
            Ui.Image(Ui.Object(cell.transform, "Ball").transform, "BGRID");
            Ui.Text(cell.transform, "Rarity");
            Ui.Text(cell.transform, "BlessingName");
        }

        /// <summary>The banner that names a curse or blessing as the local player gets it, with its
        /// burst of blank particles.</summary>
        private static void BuildCurseVisual(Transform root)
        {
            var visual = Ui.Add<CurseVisual>(root, "CurseVisual");
            visual.blessingObject = Ui.Object(visual.transform, "BlessingBanner", false);
            Ui.Text(visual.blessingObject.transform, "BlessingText");
            visual.curseObject = Ui.Object(visual.transform, "CurseBanner", false);
            Ui.Text(visual.curseObject.transform, "CurseText");
            visual.gameObject.AddComponent<GeneralParticleSystem>().particle = Ui.Object(visual.transform, "Particle", false);
        }

        /// <summary>The sound and effect holders under the root, the blessings' cooldowns and glorias,
        /// the chat and the screen effects.</summary>
        private static void BuildEffects(Transform root)
        {
            GameObject sfx = AssetScope.Child(root, "Player2dSFX");
            sfx.AddComponent<StudioEventEmitter>().enabled = false;
            var sfx2d = sfx.AddComponent<Player2dSFX>();
            sfx2d.hpToPitchCurve = AssetScope.Curve(0f, 2f, 100f, 1f);
            Fields.Sounds(sfx2d, "Player2d");

            GameObject flight = AssetScope.Child(root, "FlightLoop");
            flight.AddComponent<FlightLoopTag>();
            flight.AddComponent<StudioEventEmitter>();
            flight.SetActive(false);

            GameObject effects = AssetScope.Child(root, "PlayerEffects");
            effects.AddComponent<PlayerEffects>();
            effects.AddComponent<PlayerMovementSlowHandler>();
            effects.AddComponent<PlayerDamageOverTimeHandler>();
            effects.AddComponent<PlayerChargedEffectHandler>().zapCharge = new PlayerChargeEffectInstance
            {
                toggleObjects = new GameObject[0],
                discObjects = new Shapes.Disc[0]
            };

            AssetScope.Child(root, "AltFire").AddComponent<PlayerAltFireHandler>();

            // The blessings' cooldowns and the three glorias that show the blessings worn.
            GameObject blessings = AssetScope.Child(root, "Blessings");
            blessings.AddComponent<BlessingCooldownHandler>();
            var glorias = blessings.AddComponent<GloriaHandler>();
            for (int i = 0; i < glorias.blessings.Length; i++)
            {
                var gloria = AssetScope.Child(blessings.transform, "Gloria" + i).AddComponent<MeshRenderer>();
                gloria.sharedMaterial = new Material((Shader)null);
                gloria.gameObject.SetActive(false);
                glorias.blessings[i] = new BlessingVisualizerInstance { root = gloria.gameObject, renderers = new Renderer[] { gloria } };
            }

            // The chat bubble shown over the player's head.
            GameObject bubble = AssetScope.Child(null, "ChatPopup");
            bubble.AddComponent<FollowTransform>();
            bubble.AddComponent<TABGChatPopup>();
            AssetScope.Child(bubble.transform, "Text").AddComponent<TMPro.TextMeshPro>();
            root.gameObject.AddComponent<TABGChat>().m_preChatPopup = bubble;
            CatchPhrases.AddToPlayer(root.gameObject);

            // The screen effects: stun and blinding overlay, and the black screen of the wall guard.
            var screen = Ui.Add<StunEffect>(root, "ScreenEffects");
            screen.overlay = Ui.Add<UnityEngine.UI.Image>(screen.transform, "Overlay");
            screen.gameObject.AddComponent<VisualEffects>();
            var blackScreen = Ui.Add<BlackScreen>(root, "BlackScreen");
            blackScreen.img = Ui.Add<UnityEngine.UI.Image>(blackScreen.transform, "Black");
            blackScreen.img.enabled = false;
            blackScreen.curve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        }

        private static float[] Filled(int count, float value)
        {
            var values = new float[count];
            for (int i = 0; i < count; i++) values[i] = value;
            return values;
        }
    }
}
