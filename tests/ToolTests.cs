// Tools: the physics dressing system (drop, settle, root, cluster, erase, wind, strip physics) and
// the debug and training tools (time trial, move recorder, server camera).
using System.Linq;
using PhysicsDressingSystem;
using TMPro;
using UnityEngine;
using Xunit;
using PDS = PhysicsDressingSystem.PhysicsDressingSystem;

namespace Tests
{
    public class ToolTests : EngineTest
    {
        // ---- physics dressing system ----

        /// <summary>The dressing scene: its options from the saved prefs, a ground, and the tool camera at
        /// the given height looking down, with a layer of rocks that root and a layer that clusters.</summary>
        private static PDS Dressing(float cameraHeight, float rooting)
        {
            // The prefs are written before PDSOptions is made. With equal minimum and maximum
            // scale there is no random spread in size, and the rocks later show a scale of one.
            foreach ((string key, int value) in new[] { ("Item_Spawn", 1), ("Item_MinScale", 50), ("Item_MaxScale", 50), ("Item_DropSize", 10), ("Item_ObjectDrag", 10), ("Item_EraserSize", 20), ("Item_EraserStrength", 100) })
            {
                PlayerPrefs.SetInt(key, value);
            }
            Make<PDSOptions>("Options");
            var ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.size = new Vector3(200f, 2f, 200f);
            ground.transform.position = Vector3.down;
            // The rock is built as an asset with a box collider and a Rigidbody that has gravity
            // off; both layers spawn copies of it.
            Engine.BuildingAssets = true;
            var rock = new GameObject("Rock");
            rock.AddComponent<BoxCollider>();
            rock.AddComponent<Rigidbody>().useGravity = false;
            Engine.BuildingAssets = false;

            var camera = new GameObject("ToolCamera");
            camera.SetActive(false);
            camera.transform.position = new Vector3(0f, cameraHeight, 0f);
            camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            var pds = camera.AddComponent<PDS>();
            // Layer 0 roots its rocks by the given amount and layer 1 clusters with a value of 3;
            // Alpha2 later picks layer 1.
            pds.layers = new[]
            {
                new PhysicsDressingLayer { objects = new[] { new PhysicsDressingObject { objectToSpawn = rock } }, rooting = rooting },
                new PhysicsDressingLayer { objects = new[] { new PhysicsDressingObject { objectToSpawn = rock } }, clustering = 3 }
            };
            camera.AddComponent<PDSDrop>();
            // The eraser's strength is a flat 100 over the curve's range of 0 to 1000.
            camera.AddComponent<PDSRemove>().strengthCurve = AnimationCurve.Constant(0f, 1000f, 100f);
            camera.AddComponent<PDSWind>();
            camera.AddComponent<RemoveAllPhysics>();
            camera.SetActive(true);
            return pds;
        }

        [Fact]
        public void TheMouseDropsRocksAboveTheAimedGroundWhichRootThemselvesOnceSettledAndTheClusterLayerSprouts()
        {
            // A fixed seed keeps the random counts of dropped and sprouted rocks within the
            // asserted ranges.
            Random.InitState(4);
            PDS pds = Dressing(10f, 0.5f);
            Engine.RunFrame();

            Input.Press(KeyCode.Mouse0);
            Engine.RunFrame();
            // A single press drops exactly one rock, whose spawn height is kept to measure how far
            // it sinks.
            PDSOBJ first = pds.allObjects.Single();
            float dropHeight = first.transform.position.y;
            // Holding the button for 0.1 seconds drops more rocks, for four or five in all.
            Input.Hold(KeyCode.Mouse0);
            Engine.RunSeconds(0.1f);
            Input.Release(KeyCode.Mouse0);
            Engine.RunSeconds(0.5f);

            PDSOBJ[] dropped = pds.allObjects.ToArray();
            Assert.InRange(dropped.Length, 4, 5);
            foreach (PDSOBJ rock in dropped)
            {
                Assert.InRange(rock.transform.position.y, 44f, 55f);
                Assert.True(new Vector2(rock.transform.position.x, rock.transform.position.z).magnitude <= 5f);
                // Once settled, each rock was put under RootObject, had its Rigidbody removed and
                // its PDSOBJ turned off.
                Assert.Equal("RootObject", rock.transform.parent.name);
                Assert.Equal(Vector3.one, rock.transform.localScale);
                Assert.False(rock.enabled);
                Assert.Null(rock.GetComponent<Rigidbody>());
            }
            float height = first.GetComponent<Collider>().bounds.size.y;
            // With rooting 0.5 the first rock sinks between a quarter and a half of its collider
            // height; a height of 1 allows 0.25 to 0.5, plus a small tolerance.
            Assert.InRange(dropHeight - first.transform.position.y, height * 0.25f - 1e-4f, height * 0.5f + 1e-4f);

            // Alpha2 switches to the cluster layer, and the next click drops one rock that starts
            // with a drag of 3.
            Input.Press(KeyCode.Alpha2);
            Engine.RunFrame();
            Input.Press(KeyCode.Mouse0);
            Engine.RunFrame();
            Assert.Equal(3f, pds.allObjects.Last().GetComponent<Rigidbody>().drag);
            Engine.RunSeconds(0.5f);

            // Everything after the dropped rocks and the cluster layer's own rock counts as a
            // sprout: one or two of them, each rooting at a height of 0.4.
            PDSOBJ[] sprouted = pds.allObjects.Skip(dropped.Length + 1).ToArray();
            Assert.Equal(1, pds.allObjects[dropped.Length].layer);
            Assert.InRange(sprouted.Length, 1, 2);
            Assert.All(sprouted, s => Assert.Equal(0.4f, s.GetComponent<PDSORoot>().rootHeight));
        }

        [Fact]
        public void TheEraserDeletesTheAimedRockWindPushesTheRestSidewaysAndStrippedRocksStayPut()
        {
            // The camera at 100 looks down on the origin, and rooting of 0 leaves the rocks
            // physical.
            PDS pds = Dressing(100f, 0f);
            Engine.RunFrame();
            GameObject aimed = pds.SpawnObjects(new Vector3(0f, 50f, 0f), Quaternion.identity, Vector3.zero, 0);
            GameObject other = pds.SpawnObjects(new Vector3(20f, 50f, 0f), Quaternion.identity, Vector3.zero, 0);
            GameObject stripped = pds.SpawnObjects(new Vector3(-20f, 50f, 0f), Quaternion.identity, Vector3.zero, 0);
            Engine.RunFrame();

            // The right button erases the rock under the camera at the origin. A destroyed object
            // compares to false, and two rocks remain.
            Input.Press(KeyCode.Mouse1);
            Engine.RunFrame();
            Assert.False(aimed);
            Assert.Equal(2, pds.allObjects.Count);

            // Without its Rigidbody this rock gives wind nothing to push, so it must stay exactly
            // where it spawned.
            Object.Destroy(stripped.GetComponent<Rigidbody>());
            // Half a second of wind gives the other rock sideways velocity and no vertical
            // velocity.
            Input.Hold(KeyCode.V);
            Engine.RunSeconds(0.5f);
            Input.Release(KeyCode.V);

            Vector3 pushed = other.GetComponent<Rigidbody>().velocity;
            Assert.True(new Vector2(pushed.x, pushed.z).magnitude > 0.01f);
            Assert.Equal(0f, pushed.y);
            Assert.Equal(new Vector3(-20f, 50f, 0f), stripped.transform.position);

            // Spawned 2 units up with a downward 20, this rock hits the ground within the 0.2
            // seconds.
            GameObject landed = pds.SpawnObjects(new Vector3(40f, 2f, 0f), Quaternion.identity, Vector3.down * 20f, 0);
            Engine.RunSeconds(0.2f);
            // On the ground, a rock keeps the drag its spawn gave it.
            Assert.Equal(3f, landed.GetComponent<Rigidbody>().drag);

            // RemovePhysics takes the Rigidbody off rocks that still have one.
            pds.GetComponent<RemoveAllPhysics>().RemovePhysics();
            Engine.RunFrame();
            Assert.Null(other.GetComponent<Rigidbody>());
        }

        // ---- debug and training tools ----

        [Fact]
        public void TheTimeTrialStopsItsClockWhenEveryTargetIsDownAndKeepsTheBestTime()
        {
            // The clock text is a child of the trial, and the targets become its children under
            // populateArrayFromTransform.
            var trial = Make<TimeTrail>("TimeTrial");
            Make<TextMeshProUGUI>("Clock").transform.SetParent(trial.transform);
            trial.best = Make<TextMeshProUGUI>("Best");
            var targets = new GameObject("Targets").transform;
            trial.populateArrayFromTransform = targets;
            Damagable[] dummies = Enumerable.Range(0, 2).Select(i =>
            {
                var target = Make<Damagable>("Target" + i);
                target.transform.SetParent(targets);
                return target;
            }).ToArray();
            // P starts the trial, and with no best saved yet the best label shows 999.
            Input.Press(KeyCode.P);
            Engine.RunFrame();
            Assert.Equal("BEST: 999", trial.best.text);

            // The targets fall 2 and 3 seconds after the start, with 150 damage each, so the clock
            // stops at about 3.
            Engine.RunSeconds(2f);
            dummies[0].TakeDamage(Vector3.forward * 150f, Vector3.zero);
            Engine.RunSeconds(1f);
            dummies[1].TakeDamage(Vector3.forward * 150f, Vector3.zero);
            string finished = trial.text.text;
            // A further second leaves the clock text unchanged, which shows the clock stopped once
            // every target was down.
            Engine.RunSeconds(1f);

            Assert.Equal(finished, trial.text.text);
            Assert.InRange(float.Parse(finished), 2.9f, 3.2f);
            // The finished time is saved under "Best" and shown with the "BEST: " prefix.
            Assert.Equal(PlayerPrefs.GetFloat("Best"), float.Parse(finished), 1);
            Assert.Equal("BEST: " + PlayerPrefs.GetFloat("Best"), trial.best.text);
        }

        [Fact]
        public void TheMoveRecorderRecordsItsRigBetweenTwoPressesAndPlaysItBackFromWhereTheRigStands()
        {
            // The rig's root and hip sit at the origin, with the hand one unit to the right.
            var rig = new GameObject("Rig").transform;
            var hip = new GameObject("Hip").transform;
            hip.SetParent(rig);
            var hand = new GameObject("Hand").transform;
            hand.SetParent(rig);
            hand.localPosition = Vector3.right;
            var recorder = Make<PlayerMoveRecorder>("Recorder");
            recorder.recordedRootTransform = rig;
            recorder.frameInterval = 0.1f;
            recorder.currentTargetAnimation = ScriptableObject.CreateInstance<PlayerMoveAnimation>();
            Engine.RunFrame();

            // O starts recording. The 60 frames move hip and hand 0.05 each, 3 units forward in
            // all, sampled every 0.1 seconds.
            Input.Press(KeyCode.O);
            Engine.RunFrame();
            for (int i = 0; i < 60; i++)
            {
                hip.position += Vector3.forward * 0.05f;
                hand.position += Vector3.forward * 0.05f;
                Engine.RunFrame();
            }
            // The second O stops recording, and two frames let the recording finish.
            Input.Press(KeyCode.O);
            Engine.RunFrame();
            Engine.RunFrame();

            PlayerMoveAnimation recorded = recorder.currentTargetAnimation;
            // Eight to ten frames were kept. Parts are named by their path under the rig, every
            // part has one position per frame, and the hand ends at x 1 and about z 2.5 to 3.
            Assert.InRange(recorded.frames, 8, 10);
            Assert.Equal(new[] { "Hip", "Hand" }, recorded.animationObjects.Select(o => o.transformPath));
            Assert.All(recorded.animationObjects, o => Assert.Equal(recorded.frames, o.positions.Count));
            Vector3 lastHand = recorded.GetAnimObject("Hand").positions.Last();
            Assert.Equal(1f, lastHand.x, 3);
            Assert.InRange(lastHand.z, 2.5f, 3f);

            // Shift with O plays back from where the rig now stands. The recorded positions come
            // out shifted by (10, 0, 0), so the hand ends near (11, 0, 2.5 to 3).
            hip.position = new Vector3(10f, 0f, 0f);
            hand.position = new Vector3(11f, 0f, 0f);
            Input.Hold(KeyCode.LeftShift);
            Input.Press(KeyCode.O);
            Engine.RunSeconds(recorded.frames * 0.1f + 0.2f);

            Vector3 start = new Vector3(10f, 0f, 0f);
            Assert.True(Vector3.Distance(start + lastHand, hand.position) < 1e-3f);
            Assert.True(Vector3.Distance(start + recorded.GetAnimObject("Hip").positions.Last(), hip.position) < 1e-3f);
        }

        [Fact]
        public void TheServerCameraPansFasterWhenZoomedOutOrSprinting()
        {
            // At an orthographic size of 100 the camera pans about 10 units a second.
            var camera = Make<Camera>("ServerCamera");
            camera.orthographic = true;
            camera.orthographicSize = 100f;
            camera.gameObject.AddComponent<ServerCameraMovement>();
            Engine.RunFrame();

            // One second of W moves about 10 units, and with Shift held about 20. One frame of L
            // zooms out to a size of 110, after which W moves about 12.1 units in a second.
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);
            float walked = camera.transform.position.z;
            Input.Hold(KeyCode.LeftShift);
            Engine.RunSeconds(1f);
            float sprinted = camera.transform.position.z - walked;
            Input.Release(KeyCode.LeftShift);
            Input.Release(KeyCode.W);
            Input.Hold(KeyCode.L);
            Engine.RunFrame();
            Input.Release(KeyCode.L);
            float zoomed = camera.transform.position.z;
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);
            zoomed = camera.transform.position.z - zoomed;

            Assert.InRange(walked, 9.5f, 10.5f);
            Assert.InRange(sprinted, 19f, 21f);
            Assert.Equal(110f, camera.orthographicSize);
            Assert.InRange(zoomed, 11.6f, 12.6f);
        }
    }
}
