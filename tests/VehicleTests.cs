// Vehicles, on the offline player of the start and the start's car prefab: looking at
// the driver's seat and pressing Interact seats the player, the vehicle keys drive and steer the car
// on its hovering wheels, Interact again gets the player out at the seat's exit, and a car sinking
// below the sea throws its driver out; the start's Sandbox car takes the player in from its input lines.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class VehicleTests : PlayerSceneTest
    {
        public VehicleTests()
        {
            // The map of a match sets its sea level; the offline ground lies above it.
            MapSettings.currentWaterHeight = -20f;
        }

        /// <summary>A car resting on its wheels in front of the player, facing the way the player looks.</summary>
        private static Car ParkedCar(Player player)
        {
            Car car = Object.Instantiate(CarPrefab.Build(), new Vector3(1f, 1f, 2.5f), Quaternion.identity).GetComponent<Car>();
            Engine.RunSeconds(1f);
            return car;
        }

        private static Seat EnterDriversSeat(Player player, Car car)
        {
            Seat seat = car.driverSeat;
            Aim(player, seat.transform.position);
            Frames(1);
            Input.Press(KeyCode.F);
            Frames(2);
            return seat;
        }

        [Fact]
        public void InteractingWithTheDriversSeatSeatsThePlayerAndHoldingForwardDrivesTheCarAway()
        {
            Player player = Spawn();
            HoldStill(player);
            Car car = ParkedCar(player);
            Assert.InRange(car.mainRig.position.y, 0.5f, 1.5f);
            Vector3 parked = car.mainRig.position;

            Seat seat = EnterDriversSeat(player, car);
            Assert.True(player.m_sitting.isSeated);
            Assert.Equal(seat, player.m_sitting.currentSeat);
            Assert.Equal(player.transform, seat.occupant);

            Vector3 hip = player.m_hip.transform.position;
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(2f);
            Input.Release(KeyCode.W);

            Vector3 driven = car.mainRig.position - parked;
            Assert.True(driven.z > 5f, driven.ToString());
            Assert.True(Mathf.Abs(driven.x) < driven.z / 10f, driven.ToString());
            Assert.True(car.mainRig.velocity.z > 3f, car.mainRig.velocity.ToString());
            Assert.True(Vector3.Distance(driven, player.m_hip.transform.position - hip) < 0.5f, (player.m_hip.transform.position - hip).ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void InteractInTheSeatPutsThePlayerOutAtTheExitAndTheCarNoLongerTakesTheKeys()
        {
            Player player = Spawn();
            HoldStill(player);
            Car car = ParkedCar(player);
            Seat seat = EnterDriversSeat(player, car);
            Engine.RunSeconds(0.5f);

            Input.Press(KeyCode.F);
            Frames(2);
            Assert.False(player.m_sitting.isSeated);
            Assert.Null(seat.occupant);
            Assert.False(car.input.hasControl);
            Assert.True(Vector3.Distance(seat.exit.transform.position, player.m_hip.transform.position) < 0.5f, player.m_hip.transform.position.ToString());

            HoldStill(player);
            Vector3 parked = car.mainRig.position;
            Input.Hold(KeyCode.W);
            Engine.RunSeconds(1f);
            Input.Release(KeyCode.W);

            Assert.True(Vector3.Distance(parked, car.mainRig.position) < 0.1f, car.mainRig.position.ToString());
            Assert.Equal(Vector3.zero, car.input.inputDirection);
            AssertNoExceptions();
        }

        /// <summary>Holds the given keys for a second in the driver's seat; returns how far the car turned
        /// about its up axis, in degrees (positive to the right).</summary>
        private static float Turn(Car car, params KeyCode[] keys)
        {
            Vector3 before = car.mainRig.transform.forward;
            foreach (KeyCode key in keys) Input.Hold(key);
            Engine.RunSeconds(1f);
            foreach (KeyCode key in keys) Input.Release(key);
            Vector3 after = car.mainRig.transform.forward;
            float sign = Vector3.Dot(Vector3.Cross(before, after), Vector3.up) < 0f ? -1f : 1f;
            return sign * Vector3.Angle(before, after);
        }

        [Fact]
        public void SteeringTurnsTheCarOnlyWhileItDrivesAndTheOtherWayInReverse()
        {
            Player player = Spawn();
            HoldStill(player);
            Car car = ParkedCar(player);
            EnterDriversSeat(player, car);

            float standing = Turn(car, KeyCode.D);
            float forward = Turn(car, KeyCode.W, KeyCode.D);
            Engine.RunSeconds(2f);
            float reverse = Turn(car, KeyCode.S, KeyCode.D);

            Assert.True(Mathf.Abs(standing) < 1f, standing.ToString());
            Assert.True(forward > 10f, forward.ToString());
            Assert.True(reverse < -10f, reverse.ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void ACarWhoseWheelsHaveLeftTheGroundGetsNoDriveFromTheKeys()
        {
            Player player = Spawn();
            HoldStill(player);
            Car car = ParkedCar(player);
            EnterDriversSeat(player, car);
            // Lifted far above the ground, out of the wheels' reach, until they have lost their grip.
            car.mainRig.position += Vector3.up * 40f;
            Engine.RunSeconds(0.2f);
            car.mainRig.velocity = Vector3.zero;

            Input.Hold(KeyCode.W);
            Engine.RunSeconds(0.5f);
            Input.Release(KeyCode.W);

            Vector3 velocity = car.mainRig.velocity;
            Assert.True(Mathf.Abs(velocity.z) < 0.1f, velocity.ToString());
            Assert.True(velocity.y < -1f, velocity.ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void TheSandboxCarBesideThePlayerTakesItInDrivesAndTurnsWithTheKeysAndLetsItOutBesideIt()
        {
            Program.Start(DataFolder);
            Program.Run(new StringReader("Escape\nwait 30\nclick OK\nclick Sandbox\nwait 60\nhold A\nwait 36\nrelease A\nwait 30\nF\nwait 5\n"), new StringWriter());
            Player player = Player.localPlayer;
            Car car = Object.FindObjectOfType<Car>();
            Seat seat = car.driverSeat;
            Assert.Equal(player.transform, seat.occupant);
            Vector3 parked = car.mainRig.position;

            Program.Run(new StringReader("hold W\nhold D\nwait 120\nrelease D\nrelease W\nF\nwait 5\n"), new StringWriter());

            Vector3 driven = car.mainRig.position - parked;
            Assert.True(driven.z > 3f && driven.x > 0.2f, driven.ToString());
            Assert.True(car.mainRig.transform.forward.x > 0.1f, car.mainRig.transform.forward.ToString());
            Assert.False(player.m_sitting.isSeated);
            Assert.True(Vector3.Distance(seat.exit.transform.position, player.m_hip.transform.position) < 0.5f, player.m_hip.transform.position.ToString());
            AssertNoExceptions();
        }

        [Fact]
        public void ACarSinkingBelowTheSeaThrowsItsDriverOutAndLosesItsColliders()
        {
            Player player = Spawn();
            HoldStill(player);
            Car car = ParkedCar(player);
            Seat seat = EnterDriversSeat(player, car);

            MapSettings.currentWaterHeight = 2f;
            Frames(2);

            Assert.False(player.m_sitting.isSeated);
            Assert.Null(seat.occupant);
            Assert.True(player.GetComponent<RagdollHandler>().isRagdoll);
            Assert.All(car.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
            AssertNoExceptions();
        }
    }
}
