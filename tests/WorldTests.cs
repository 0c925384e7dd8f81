// The world's own parts as a scene builds them: interactables and gadgets, the ring, the
// ocean, chunk streaming and the managed update loops.
using System.Collections.Generic;
using Host;
using THOcean;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds only the objects it needs, by hand or from a prefab, steps the engine by
    /// frames or seconds, and then checks the component's state, its events or the shader globals.
    /// </summary>
    public class WorldTests : EngineTest
    {
        private static Rigidbody Body(string name, Vector3 position, float mass = 1f)
        {
            // Gravity is off, so any velocity a test reads comes only from the component under
            // test. The BoxCollider gives the collision messages a Collider to carry.
            var body = new GameObject(name).AddComponent<Rigidbody>();
            body.transform.position = position;
            body.mass = mass;
            body.useGravity = false;
            body.gameObject.AddComponent<BoxCollider>();
            return body;
        }

        private static void Collide(MonoBehaviour target, Collider other)
        {
            // The collision carries zero relative velocity and zero impulse, so the target reacts
            // to the contact alone.
            Engine.CallMessage(target, "OnCollisionEnter", new Collision(other, Vector3.zero, Vector3.zero));
        }

        // ---- interactables and gadgets ----

        [Fact]
        public void AnInteractableEventPromptsWithTheInteractKeyAndFiresOnlyOnceWhenOneUse()
        {
            // The button keeps its default oneUse, which the test shows to be on: two Interact
            // calls fire its event once. The lever, set to oneUse false, fires on both calls.
            var button = Make<InteractableEvent>("Button");
            button.promt = "PRESS [ {0} ] TO OPEN";
            int used = 0;
            button.onInteract.AddListener(() => used++);
            var lever = Make<InteractableEvent>("Lever");
            lever.promt = "PULL";
            lever.oneUse = false;
            int pulled = 0;
            lever.onInteract.AddListener(() => pulled++);

            Engine.RunFrame();
            button.Interact();
            button.Interact();
            lever.Interact();
            lever.Interact();

            // The {0} in the prompt is filled with the interact key, F here.
            Assert.Equal("PRESS [ F ] TO OPEN", button.GetPrompt());
            Assert.Equal(1, used);
            Assert.Equal(2, pulled);
        }

        [Fact]
        public void APushPadShovesABodyAlongItsForwardOnEveryContact()
        {
            var pad = Make<LaunchPad>("Pad");
            // Turned 90° about y, the pad faces +x, so the push must show in velocity.x while z
            // stays at zero.
            pad.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Rigidbody crate = Body("Crate", Vector3.up, mass: 1000f);

            Engine.RunFrame();
            Collide(pad, crate.GetComponent<Collider>());
            Engine.CallMessage(pad, "OnCollisionStay", new Collision(crate.GetComponent<Collider>(), Vector3.zero, Vector3.zero));
            Engine.RunFrame();

            // The expected speed is 2·2·100000 force over the crate's mass of 1000, for one fixed
            // step. For example, 400 · 0.02 = 8 m/s at a 0.02 s step.
            float expected = 2f * 2f * 100000f / 1000f * Time.fixedDeltaTime;
            Assert.Equal(expected, crate.velocity.x, 2);
            Assert.Equal(0f, crate.velocity.z, 3);
        }

        [Fact]
        public void AWorldDropFiresOnlyTheEventOfItsRarity()
        {
            var drop = Make<WorldDrop>("Drop");
            var fired = new List<string>();
            drop.rareEvent.AddListener(() => fired.Add("rare"));
            drop.epicEvent.AddListener(() => fired.Add("epic"));
            drop.legendaryEvent.AddListener(() => fired.Add("legendary"));

            // Common fires none of the three events, while Epic and Legendary each fire only their
            // own. Rare is never passed, so "rare" never appears, and the list keeps the order of
            // the Init calls.
            drop.Init(Curse.Rarity.Common);
            drop.Init(Curse.Rarity.Epic);
            drop.Init(Curse.Rarity.Legendary);

            Assert.Equal(new[] { "epic", "legendary" }, fired);
        }

        internal static ElevatorHandler Elevators(int floors)
        {
            // Floors are stacked 10 m apart under one handler. Each has a door CurveAnimation, a 4
            // m trigger box and an Elevator.
            var handler = Make<ElevatorHandler>("Elevators");
            for (int i = 0; i < floors; i++)
            {
                var floor = new GameObject("Floor" + i);
                floor.transform.SetParent(handler.transform);
                floor.transform.position = new Vector3(0f, i * 10f, 0f);
                var door = new GameObject("Door").AddComponent<CurveAnimation>();
                door.transform.SetParent(floor.transform, false);
                var box = new GameObject("Box").AddComponent<BoxCollider>();
                box.transform.SetParent(floor.transform, false);
                box.isTrigger = true;
                box.transform.localScale = new Vector3(4f, 4f, 4f);
                floor.AddComponent<Elevator>();
            }
            return handler;
        }

        [Fact]
        public void AnElevatorClosesCallsTheOtherFloorAndOpensItAfterTheCooldown()
        {
            ElevatorHandler handler = Elevators(3);
            // GetComponentsInChildren returns the floors in hierarchy order, so index i is Floor
            // i.
            Elevator[] floors = handler.GetComponentsInChildren<Elevator>();

            Engine.RunFrame();
            Assert.True(floors[1].isOpen);

            // Floor 1 calls floor 2 and closes. A second later floor 2 is pressed for floor 0, yet
            // the handler keeps 2 as currentOpenElevator and both floors stay shut, with the
            // closed door scaled to zero.
            floors[1].ButtonPress(2);
            Engine.RunSeconds(1f);
            floors[2].ButtonPress(0);
            Engine.RunSeconds(1f);

            Assert.False(floors[1].isOpen);
            Assert.Equal(Vector3.zero, floors[1].GetComponentInChildren<CurveAnimation>().transform.localScale);
            Assert.False(floors[2].isOpen);
            Assert.Equal(2, handler.currentOpenElevator);

            // After the cooldown, floor 2 opens with its door back at scale one, while floor 0
            // stays closed.
            Engine.RunSeconds(3.5f);

            Assert.True(floors[2].isOpen);
            Assert.False(floors[0].isOpen);
            Assert.Equal(Vector3.one, floors[2].GetComponentInChildren<CurveAnimation>().transform.localScale);
        }

        [Fact]
        public void ABalloonLiftsTheBodyItIsTiedToByItsDragAndFloatsFreeAtLessForce()
        {
            // Each body in a place of its own, so that none touches another.
            int placed = 0;
            Rigidbody Balloon(string name, float force, float targetForce)
            {
                // The captured counter moves each body 3 m further along x: Tied at x = 0, Free at
                // x = 3, Second at x = 6. Light and Draggy sit at z = 3.
                Rigidbody rig = Body(name, Vector3.right * 3f * placed++);
                rig.gameObject.AddComponent<ConfigurableJoint>();
                var line = new GameObject("Line").AddComponent<LineRenderer>();
                line.transform.SetParent(rig.transform);
                var balloon = rig.gameObject.AddComponent<Balloon>();
                balloon.force = force;
                balloon.targetRigForce = targetForce;
                return rig;
            }
            Rigidbody tied = Balloon("Tied", 10f, 4f);
            Rigidbody free = Balloon("Free", 10f, 4f);
            Rigidbody light = Body("Light", new Vector3(0f, 0f, 3f));
            Rigidbody draggy = Body("Draggy", new Vector3(3f, 0f, 3f));
            draggy.drag = 3f;
            Rigidbody second = Balloon("Second", 10f, 4f);

            // Stick joins Tied to Light and Second to Draggy through the ConfigurableJoint, while
            // Free gets null and stays untied.
            tied.GetComponent<Balloon>().Stick(light);
            second.GetComponent<Balloon>().Stick(draggy);
            free.GetComponent<Balloon>().Stick(null);
            Engine.RunSeconds(0.5f);

            float step = Time.fixedDeltaTime;
            // steps counts the fixed steps run so far, so every expected speed is its force times
            // a factor times the elapsed time, with each mass at 1. For example, 0.5 s at 0.02 s
            // is 25 steps, and Light reaches 4 · 0.5 · 0.02 · 25 = 1.
            int steps = Mathf.RoundToInt(Time.fixedTime / step);
            Assert.Equal(4f * 0.5f * step * steps, light.velocity.y, 3);
            Assert.Equal(10f * 0.5f * step * steps, tied.velocity.y, 3);
            Assert.Equal(10f * 0.3f * step * steps, free.velocity.y, 3);
            // Draggy, with drag 3, must rise faster than Light, which has no drag.
            Assert.True(draggy.velocity.y > light.velocity.y);
            Assert.Equal(tied.GetComponent<ConfigurableJoint>().connectedBody, light);
        }

        // ---- the ring ----

        /// <summary>The start's ring (its walls on the blue zone's edge), spawned with these sizes, speeds and
        /// base time as the server handler spawns it.</summary>
        internal static TheRing Ring(float[] sizes, float[] speeds, float baseTime)
        {
            var ring = Object.Instantiate(MatchPrefabs.Ring()).GetComponent<TheRing>();
            // The arrays are indexed by ring ID: the tests below expect ID 2 to give the third
            // size.
            ring.ringSizes = sizes;
            ring.ringSpeeds = speeds;
            ring.SetBaseTime(baseTime);
            return ring;
        }

        /// <summary>
        /// Counts every RingPillar in the scene that reports isActive: 40 at the start and 60 once
        /// the ring reaches a later stage.
        /// </summary>
        private static int ActivePillars() => System.Array.FindAll(Object.FindObjectsOfType<RingPillar>(), p => p.isActive).Length;

        [Fact]
        public void TheRingShrinksTheBlueZoneOntoTheWhiteOneAsTheServerSetsItAndCountsDown()
        {
            TheRing ring = Ring(new[] { 4000f, 2000f, 1000f, 500f }, new[] { 1f, 1f, 2f, 2f }, 10f);
            var counter = Make<RingCounter>("RingCounter");
            counter.text = counter.gameObject.AddComponent<TextMeshProUGUI>();
            Engine.RunFrame();
            Assert.Equal(40, ActivePillars());

            // SyncRing gives ring 2 its centre and a size of 1000. StartMoving then shrinks the
            // blue zone from 4000 toward that target.
            ring.SyncRing(2, new Vector3(300f, 0f, -200f), 1000f);
            ring.StartMoving();
            Engine.RunSeconds(2.5f);

            Assert.Equal(60, ActivePillars());
            Assert.True(ring.isMoving);
            // Mid-move, the blue size lies strictly between 1000 and 4000. The counter divides
            // timeTravelled by 55, so 11 s travelled reads RING PROGRESS: 20 %.
            Assert.InRange(ring.currentBlueSize, 1001f, 3999f);
            Assert.Equal("RING PROGRESS: " + (ring.timeTravelled / 55f * 100f).ToString("F0") + " %", counter.text.text);

            // SyncTime(52) moves the travel close to its end, and 6 s more finish it. The blue
            // zone then matches the target, and the shader radius is half the size plus 25, e.g.
            // 525 for a size of 1000.
            ring.SyncTime(52f);
            Engine.RunSeconds(6f);

            Assert.False(ring.isMoving);
            Assert.True(Vector3.Distance(new Vector3(300f, 0f, -200f), ring.currentBluePosition) < 1f);
            Assert.Equal(1000f, ring.currentBlueSize, 0);
            Assert.True(Vector3.Distance(ring.currentBluePosition, Shader.GetGlobalVector("_TABGRingPos")) < 0.01f);
            Assert.Equal(ring.currentBlueSize * 0.5f + 25f, Shader.GetGlobalFloat("_TABGRingRadius"), 2);
            Assert.Equal(60f, ring.timeBetweenRings);
            // Once stopped, the counter counts down to the next ring as 60 minus the time
            // travelled beyond 5. For example, timeTravelled 20 shows 45 UNTIL NEXT RING.
            Assert.Equal((60f - (ring.timeTravelled - 5f)).ToString("F0") + " UNTIL NEXT RING", counter.text.text);
        }

        [Fact]
        public void TheNextRingLiesOnHighGroundInsideTheLastOneAndRaisesItsGates()
        {
            // A 10 m thick box centred at y = 195 has its top at y = 200, where the new centre
            // must land. groundMask ~0 sets every layer bit, so the ring's ground test can hit the
            // box.
            var ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.size = new Vector3(20000f, 10f, 20000f);
            ground.transform.position = new Vector3(0f, 195f, 0f);
            TheRing ring = Ring(new[] { 4000f, 4000f, 1500f, 500f }, new[] { 1f, 1f, 1f, 1f }, 10f);
            ring.groundMask = ~0;
            ring.currentRingID = 1;
            Engine.RunFrame();

            ring.NextRing();

            Assert.Equal(2, ring.currentRingID);
            Assert.Equal(1500f, ring.GetCurrentRingSize());
            Vector3 centre = ring.GetCurrentRingPosition();
            Assert.Equal(200f, centre.y, 3);
            // The centre must lie within 2000 − 750 − 100 of the origin: the last ring's radius
            // (4000/2) less the new ring's radius (1500/2) less a further 100, with 0.01 allowed
            // for rounding.
            Assert.True(new Vector2(centre.x, centre.z).magnitude <= 2000f - 750f - 100f + 0.01f);
            Assert.Equal(Vector3.one * 1500f, ring.white.localScale);
            Assert.Equal(60, ActivePillars());
        }

        // ---- the ocean ----

        /// <summary>A water setting of eight waves where only the first moves.</summary>
        private static WaterSetting Waves(float amplitude, float wavelength, float direction, float phase, float steepness)
        {
            var setting = ScriptableObject.CreateInstance<WaterSetting>();
            // Every wave slot first gets a fresh default setting, so only wave 0 carries the given
            // values. Amplitude and steepness go through Fields.Set, while wavelength, direction
            // and phase are set directly.
            for (int i = 0; i < setting.Waves.Length; i++)
            {
                setting.Waves[i] = new WaterSetting.GerstnerWaveSetting();
            }
            WaterSetting.GerstnerWaveSetting wave = setting.Waves[0];
            Fields.Set(wave, "_amplitude", amplitude);
            Fields.Set(wave, "_steepness", steepness);
            wave._wavelength = wavelength;
            wave._direction = direction;
            wave._phase = phase;
            return setting;
        }

        private static OceanManager Ocean(WaterSetting setting, float height)
        {
            var root = new GameObject("Ocean");
            // The root stays inactive while the surface child and the water setting are attached.
            // It is activated last, so the OceanManager's activation already finds both.
            root.SetActive(false);
            root.transform.position = new Vector3(0f, height, 0f);
            var surface = new GameObject("Surface").AddComponent<MeshRenderer>();
            surface.transform.SetParent(root.transform);
            surface.sharedMaterial = new Material(Shader.Find("Ocean"));
            var ocean = root.AddComponent<OceanManager>();
            Fields.Set(ocean, "_waterSetting", setting);
            root.SetActive(true);
            return ocean;
        }

        [Fact]
        public void TheOceanFeedsItsWavesToTheShaderAndAFloaterRidesTheSameWave()
        {
            OceanManager ocean = Ocean(Waves(2f, 0.1f, 0f, 1f, 0f), 10f);
            var floater = Make<MoveObjectWithOcean>("Buoy");
            floater.transform.position = new Vector3(0f, 0f, 5f);
            // The short smoothing time lets the buoy follow the wave closely enough for the
            // one-decimal check below.
            Fields.Set(floater, "_smoothingTime", 0.02f);

            Engine.RunSeconds(3f);

            Material surface = ocean.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            Assert.Equal(10f, surface.GetFloat("_WaterSurfaceHeight"));
            Assert.Equal(1f, surface.GetFloat("_WaveAmountMultiplier"));
            Assert.Equal(Time.time, Shader.GetGlobalFloat("_OceanTime"), 3);
            // With amplitude 2, the 0.1 passed as wavelength and the buoy at z = 5, the expected
            // offset is 2·sin(0.1·5 + t). At t = 3, for example, this is 2·sin(3.5) ≈ −0.70, and
            // the ocean adds its base height of 10.
            float wave = 2f * Mathf.Sin(0.1f * 5f + Time.time);
            Assert.Equal(wave, floater.transform.position.y, 1);
            Assert.Equal(10f + wave, ocean.GetWaterSurfaceHeight(new Vector3(0f, 0f, 5f)), 3);
        }

        [Fact]
        public void TheSurfaceHeightUnderAPointComesFromTheWaveCrestThatSteepnessCarriesThere()
        {
            OceanManager ocean = Ocean(Waves(1f, 0.5f, 90f, 0f, 1f), 10f);
            // Time is pinned to 0, so the wave is evaluated at a fixed instant.
            ocean.OverrideTimeEvaluationFunction(() => 0f);

            // The crest point x = 0 is carried by steepness to x = 0 + cos(0) = 1, at height sin(0).
            Assert.Equal(10f, ocean.GetWaterSurfaceHeight(new Vector3(1f, 0f, 0f)), 1);
        }

        // ---- streaming and update loops ----

        private static SoltanixStreaming Streaming(Transform camera)
        {
            var go = new GameObject("Streaming");
            // The object stays inactive while the three chunkers are assigned: the world one with
            // defaults, the mid one with 16 chunks and the prop one with 32. The camera is handed
            // over only after activation.
            go.SetActive(false);
            var streaming = go.AddComponent<SoltanixStreaming>();
            streaming.worldChunks = new SoltanixChunker();
            streaming.midChunks = new SoltanixChunker { numberOfChunks = 16 };
            streaming.propChunks = new SoltanixChunker { numberOfChunks = 32 };
            go.SetActive(true);
            streaming.SetNewCamera(camera);
            return streaming;
        }

        private static ChunkObject Chunked(string name, Vector3 position, ChunkObject.ChunkType type = ChunkObject.ChunkType.World, bool far = false)
        {
            var chunked = Make<ChunkObject>(name);
            chunked.transform.position = position;
            chunked.chunkType = type;
            // Only objects marked far switch to ActiveWhenPlayerFar; Vista below shows that such
            // an object is hidden near the camera and shown away from it.
            if (far) chunked.chunkingBehaviour = ChunkObject.ChunkingBehaviour.ActiveWhenPlayerFar;
            return chunked;
        }

        [Fact]
        public void ChunkedObjectsShowOnlyInTheChunksAroundTheCameraAndFollowItAcrossTheMap()
        {
            var camera = new GameObject("Camera").transform;
            camera.position = new Vector3(100f, 0f, 100f);
            Streaming(camera);
            // Here shares the camera's spot, NextDoor is 256 m along x and Faraway 768 m along x.
            // The world chunker shows the first two and hides the third, while the prop Crate at
            // NextDoor's spot stays hidden.
            ChunkObject here = Chunked("Here", new Vector3(90f, 0f, 120f));
            ChunkObject nextDoor = Chunked("NextDoor", new Vector3(356f, 0f, 100f));
            ChunkObject faraway = Chunked("Faraway", new Vector3(868f, 0f, 100f));
            ChunkObject vista = Chunked("Vista", new Vector3(90f, 0f, 120f), far: true);
            ChunkObject crate = Chunked("Crate", new Vector3(356f, 0f, 100f), ChunkObject.ChunkType.Prop);

            Engine.RunFrame();

            Assert.True(here.gameObject.activeSelf);
            Assert.True(nextDoor.gameObject.activeSelf);
            Assert.False(faraway.gameObject.activeSelf);
            Assert.False(vista.gameObject.activeSelf);
            Assert.False(crate.gameObject.activeSelf);

            // Moving the camera onto Faraway's spot swaps them: Faraway and Vista show, and Here
            // and NextDoor hide.
            camera.position = new Vector3(868f, 0f, 100f);
            Engine.RunFrame();

            Assert.False(here.gameObject.activeSelf);
            Assert.False(nextDoor.gameObject.activeSelf);
            Assert.True(faraway.gameObject.activeSelf);
            Assert.True(vista.gameObject.activeSelf);
        }

        [Fact]
        public void LoadingTheWorldAreaAddsItsSceneAndRestreamsItsObjectsAroundTheCamera()
        {
            // Scene 0 becomes the active Match scene with a camera, the streaming and the loader.
            // Scene 1 only creates House, so House showing up in that scene proves the loader
            // added it.
            SceneManager.RegisterScene(0, "Match", () =>
            {
                var camera = new GameObject("Camera").transform;
                camera.position = new Vector3(100f, 0f, 100f);
                Streaming(camera);
                new GameObject("Loader").AddComponent<LoadMainWorldSubScenesAsync>();
            });
            SceneManager.RegisterScene(1, "Assets/Scenes/Area", () => Chunked("House", new Vector3(120f, 0f, 80f)));
            SceneManager.LoadScene(0);
            Engine.RunFrame();

            // Go starts the load. After 0.2 s, House belongs to the area scene, Match is still the
            // active scene, and House, about 28 m from the camera, has been made active.
            Object.FindObjectOfType<LoadMainWorldSubScenesAsync>().Go();
            Engine.RunSeconds(0.2f);

            var house = GameObject.Find("House");
            Assert.NotNull(house);
            Assert.Equal("Match", SceneManager.GetActiveScene().name);
            Assert.Equal("Assets/Scenes/Area", house.scene.name);
            Assert.True(house.activeSelf);
        }

        [Fact]
        public void TheManagedUpdateLoopDrivesItsObjectsUntilTheyAreDestroyed()
        {
            // The handler is created before the two PhysicsScalers it drives.
            Make<ManagedUpdateHandler>("Updates");
            var badge = Make<PhysicsScaler>("Badge");
            badge.targetScale = 2f;
            badge.spring = 20f;
            var gone = Make<PhysicsScaler>("Gone");
            gone.targetScale = 3f;
            // A reference to Gone's transform is kept so its scale can be read after the object is
            // destroyed.
            Transform left = gone.transform;

            Engine.RunSeconds(0.2f);
            Object.Destroy(gone.gameObject);
            Engine.RunFrame();
            Vector3 scale = left.localScale;
            // Gone had already grown past scale 1 before it was destroyed, and that scale must not
            // change over the next three seconds, while Badge keeps being driven toward its new
            // target of 0.5.
            Assert.True(scale.x > 1f, scale.ToString());
            badge.targetScale = 0.5f;
            Engine.RunSeconds(3f);

            Assert.Equal(0.5f, badge.transform.localScale.x, 1);
            Assert.Equal(scale, left.localScale);
        }
    }
}
