// Plane drop and skydiving: the drop vehicle carries the seated local player along its path and
// Interact drops the player out into a dive; the dive glides along the view and a landing gives the
// player's own movement back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using TABGPhoton.Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Offline skydiving tests in the player scene: each spawns a local player, gives it dive body
    /// parts with Wings, and drives the drop vehicle or the dive frame by frame.
    /// </summary>
    public class SkydivingTests : PlayerSceneTest
    {
        public SkydivingTests()
        {
            // The map of a match sets its sea level; the offline ground lies above it.
            MapSettings.currentWaterHeight = -20f;
        }

        /// <summary>The dive's body parts as a player prefab lists them: every part falls and
        /// shakes, the torso and hip are pushed along the flight, the head is held up.</summary>
        internal static Skydiving Wings(Player player)
        {
            var sky = player.GetComponent<Skydiving>();
            Rigidbody[] parts = player.GetComponent<RigidbodyHolder>().AllRigs.ToArray();
            sky.rigs = parts.Select(r => new RigidbodyMovment { rig = r, force = 1f }).ToArray();
            sky.rigsToMove = new[]
            {
                new RigidbodyMovment { rig = player.m_torso.GetComponent<Rigidbody>(), force = 1f },
                new RigidbodyMovment { rig = player.m_hip.GetComponent<Rigidbody>(), force = 1f }
            };
            // The head's force of 5 is five times that of the other parts.
            sky.rigsToLift = new[] { new RigidbodyMovment { rig = player.m_head.GetComponent<Rigidbody>(), force = 5f } };
            return sky;
        }

        /// <summary>
        /// Moves the player's root up, so the dive starts that far above the ground.
        /// </summary>
        private static void Lift(Player player, float height) => player.transform.position += Vector3.up * height;

        /// <summary>The start's ring, its white circle centred at a point.</summary>
        private static TheRing Ring(Vector3 centre)
        {
            // The ring comes from WorldTests' helper; only its white circle centre matters to the
            // drop vehicle's path here.
            TheRing ring = WorldTests.Ring(new[] { 1000f }, new[] { 1f }, 10f);
            ring.currentWhiteRingPosition = centre;
            return ring;
        }

        /// <summary>
        /// Each call instantiates a fresh drop vehicle from the match prefabs and returns its
        /// Dropper.
        /// </summary>
        private static Dropper Plane() => Object.Instantiate(Host.MatchPrefabs.Plane()).GetComponent<Dropper>();

        [Fact]
        public void TheDropVehicleCrossesTheMapOverTheRingWithThePlayerSeatedAndInteractDropsItIntoADive()
        {
            Player player = Spawn();
            Skydiving sky = Wings(player);
            // The screen effects of the player's camera, which the drop vehicle freezes while seated.
            player.m_playerCamera.gameObject.AddComponent<VisualEffects>();
            Camera view = player.m_playerCamera.GetComponent<Camera>();
            // Kept so the test can check that the view's normal mask comes back once the player
            // leaves the vehicle.
            int normalMask = view.cullingMask;
            Vector3 centre = new Vector3(300f, 0f, -200f);
            Ring(centre);
            Dropper dropper = Plane();
            // Two frames let the vehicle choose its path over the ring and seat the player.
            Frames(2);

            Vector3 start = dropper.StartPosition;
            Vector3 end = dropper.EndPosition;
            Assert.Equal(200f, start.y);
            Assert.Equal(200f, end.y);
            // The path runs along one axis, and a start at x = ±1200 means it runs east to west.
            // "along" is the flight axis and "across" is the sideways axis.
            bool eastWest = Mathf.Abs(start.x) == 1200f;
            Vector3 along = eastWest ? Vector3.right : Vector3.forward;
            Vector3 across = eastWest ? Vector3.forward : Vector3.right;
            // Start and end mirror each other 1200 units from the origin along the flight, a path
            // of 2400 units, and both pass within 1000 units of the ring centre sideways.
            Assert.Equal(-Vector3.Dot(start, along), Vector3.Dot(end, along));
            Assert.Equal(1200f, Mathf.Abs(Vector3.Dot(start, along)));
            Assert.InRange(Vector3.Dot(start - centre, across), -1000f, 1000f);
            Assert.InRange(Vector3.Dot(end - centre, across), -1000f, 1000f);
            Assert.True(player.m_sitting.isSeated);
            Assert.True(sky.isOnTruck);

            Vector3 hip = player.m_hip.transform.position;
            Vector3 plane = dropper.dropperObject.position;
            // After 9 seconds the vehicle is expected a fifth of the way along, 480 of the 2400
            // units, or about 53 units a second.
            Engine.RunSeconds(9f);
            Assert.True(Vector3.Distance(start + (end - start) * 0.2f, dropper.dropperObject.position) < 5f, dropper.dropperObject.position.ToString());
            // The seated body rides along with the seat; the view sits in the vehicle.
            Vector3 carried = player.m_hip.transform.position - hip;
            // The hip moved by about as much as the vehicle did, within 0.5 units, so the seated
            // body is carried along with it.
            Assert.True(Vector3.Distance(dropper.dropperObject.position - plane, carried) < 0.5f, carried.ToString());
            Assert.Equal((int)player.m_cameraMovement.m_truckMask, view.cullingMask);
            Assert.True(Vector3.Distance(dropper.PlayerSeat.transform.position, view.transform.position) < 2.5f, view.transform.position.ToString());

            // The player looks ahead along the flight and jumps.
            Vector3 flight = (end - start).normalized;
            // The view is pointed along the flight before F is pressed, so the jump follows that
            // direction.
            player.xRot.rotation = Quaternion.LookRotation(flight);
            Input.Press(KeyCode.F);
            Frames(2);

            Assert.False(dropper.hasNotDropped);
            Assert.False(player.m_sitting.isSeated);
            Assert.True(sky.enabled);
            Assert.False(sky.isOnTruck);
            // After the drop the truck mask is gone, the hip is still within 10 units of the
            // vehicle, and the torso moves faster than 50 units a second along the flight.
            Assert.Equal(normalMask, view.cullingMask);
            Assert.True(Vector3.Distance(dropper.dropperObject.position, player.m_hip.transform.position) < 10f, player.m_hip.transform.position.ToString());
            Assert.True(Vector3.Dot(player.m_torso.GetComponent<Rigidbody>().velocity, flight) > 50f, player.m_torso.GetComponent<Rigidbody>().velocity.ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void ADropVehicleTheServerSetsUpBeforeTheLocalPlayerIsThereStillFliesItsPath()
        {
            // With a network match set, no local player is spawned, and the vehicle only gets its
            // path from ClientInit.
            Landfall.Network.PhotonServerConnector.SetNetworkMatch(true);
            Dropper dropper = Plane();
            Frames(1);
            var start = new Vector3(-1200f, 200f, 0f);
            var end = new Vector3(1200f, 200f, 0f);

            // The empty callback ignores the vehicle's answer. After the same 9 seconds the
            // vehicle should reach the same fifth of its path as in the offline test.
            dropper.ClientInit(start, end, _ => { });
            Engine.RunSeconds(9f);

            Assert.True(Vector3.Distance(start + (end - start) * 0.2f, dropper.dropperObject.position) < 5f, dropper.dropperObject.position.ToString());
        }

        [Fact]
        public void ALaunchedPlayerGlidesAlongItsViewAndOnlyALandingAfterTheLaunchGivesItsMovementBack()
        {
            Player player = Spawn();
            Skydiving sky = Wings(player);
            // The 80 units of height give the dive room to glide for a second before anything
            // below stops it.
            Lift(player, 80f);
            player.xRot.rotation = Quaternion.LookRotation(Vector3.right);
            Frames(1);
            Vector3 start = player.m_hip.transform.position;

            // The ground is touched right after the launch, and the first asserts check that this
            // early touch leaves the dive running: gravity and input animation off, the flight
            // loop shown.
            sky.Launch(Vector3.right);
            Frames(2);
            TouchGround(player);
            Frames(2);
            Assert.True(sky.enabled);
            Assert.False(player.GetComponent<Gravity>().enabled);
            Assert.False(player.GetComponent<SetAnimationByInput>().enabled);
            Assert.True(player.GetComponentInChildren<FlightLoopTag>(true).gameObject.activeSelf);
            // One second of gliding with the view along +x should move the hip more than 5 units
            // in x, and drift in z by less than a fifth of that.
            Engine.RunSeconds(1f);
            Vector3 moved = player.m_hip.transform.position - start;
            Assert.True(moved.x > 5f, moved.ToString());
            Assert.True(Mathf.Abs(moved.z) < moved.x / 5f, moved.ToString());

            // This later landing ends the dive: Skydiving is off, gravity and input animation are
            // back, the flight loop is hidden, and the body is left ragdolled.
            TouchGround(player);
            Frames(2);

            Assert.False(sky.enabled);
            Assert.True(player.GetComponent<Gravity>().enabled);
            Assert.True(player.GetComponent<SetAnimationByInput>().enabled);
            Assert.False(player.GetComponentInChildren<FlightLoopTag>(true).gameObject.activeSelf);
            Assert.True(player.GetComponent<RagdollHandler>().isRagdoll);
            AssertNoExceptions();
        }
    }

    /// <summary>In a match: the server's flying state puts the local player in the drop vehicle,
    /// Interact asks the server to drop, and the server's answer drops the player out.</summary>
    public class OnlineDropTests : MatchTest
    {
        /// <summary>
        /// The same sea level as the offline skydiving tests.
        /// </summary>
        public OnlineDropTests()
        {
            MapSettings.currentWaterHeight = -20f;
        }

        /// <summary>The drop requests the client has raised so far: the player's index and the way it looked.</summary>
        private static List<byte[]> DropRequests()
        {
            // Picks from the local server the RaiseEvent operations it has taken, keeps those
            // tagged as plane drop requests and returns their raw payloads in the order they were
            // taken.
            return LocalGameServer.Taken((byte)OperationCode.RaiseEvent)
                .Where(p => (byte)p[ParameterCode.Custom] == EventTags.Client_RequestPlaneDrop)
                .Select(p => (byte[])p[ParameterCode.Data])
                .ToList();
        }

        [Fact]
        public void InteractInTheDropVehicleAsksTheServerOnceASecondAndItsAnswerDropsThePlayer()
        {
            JoinMatch(() => { });
            Player player = Player.localPlayer;
            Skydiving sky = SkydivingTests.Wings(player);
            player.m_playerCamera.gameObject.AddComponent<VisualEffects>();
            var start = new Vector3(-1200f, 200f, 100f);
            var end = new Vector3(1200f, 200f, -100f);

            // The Flying state carries the path's start and end as six floats, then a float of 0.5
            // and a byte of 0.
            SendState(GameState.Flying, w =>
            {
                w.Write(start.x);
                w.Write(start.y);
                w.Write(start.z);
                w.Write(end.x);
                w.Write(end.y);
                w.Write(end.z);
                w.Write(0.5f);
                w.Write((byte)0);
            });
            Engine.RunSeconds(4.5f);
            Dropper dropper = Dropper.Instance;
            Assert.True(player.m_sitting.isSeated);
            // After 4.5 seconds the vehicle is a tenth of the way along its path, the same pace as
            // offline, where 9 seconds gives a fifth.
            Assert.True(Vector3.Distance(start + (end - start) * 0.1f, dropper.dropperObject.position) < 5f, dropper.dropperObject.position.ToString());

            player.xRot.rotation = Quaternion.LookRotation(end - start);
            // The first F sends a request, and a second F half a second later sends none. The
            // player stays seated until the server answers.
            Input.Press(KeyCode.F);
            Engine.RunFrame();
            Engine.RunSeconds(0.5f);
            Input.Press(KeyCode.F);
            Engine.RunFrame();
            Assert.Single(DropRequests());
            Assert.True(player.m_sitting.isSeated);
            Assert.True(dropper.hasNotDropped);
            // Another 0.6 seconds puts 1.1 seconds after the first request, so this F sends a
            // second one.
            Engine.RunSeconds(0.6f);
            Input.Press(KeyCode.F);
            Engine.RunFrame();
            Assert.Equal(2, DropRequests().Count);
            // A request holds the player's index byte, then three floats for the look direction,
            // which must lie within a degree of the flight.
            using (var reader = new BinaryReader(new MemoryStream(DropRequests()[0])))
            {
                Assert.Equal(LocalIndex, reader.ReadByte());
                var forward = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                Assert.True(Vector3.Angle(end - start, forward) < 1f, forward.ToString());
            }

            // The answer names the local player and carries six floats, all zero here. The asserts
            // after it still expect the torso to move faster than 50 along the flight.
            Send(EventCode.AirplaneDrop, w =>
            {
                w.Write(LocalIndex);
                for (int i = 0; i < 6; i++) w.Write(0f);
            });
            Engine.RunFrame();

            Assert.False(player.m_sitting.isSeated);
            Assert.False(dropper.hasNotDropped);
            Assert.True(sky.enabled);
            Assert.True(Vector3.Dot(player.m_torso.GetComponent<Rigidbody>().velocity, (end - start).normalized) > 50f, player.m_torso.GetComponent<Rigidbody>().velocity.ToString());
        }
    }
}
