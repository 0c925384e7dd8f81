// The car, with blank art: its body (the main rigidbody, the chassis and the car's input, sounds and
// driving values), a driver's and a passenger's seat with their exits beside the car, and four wheels
// that hover over the map by raycasts; the chassis and the wheels are the damageable parts the match
// names. "CarDatabase" (Resources) holds it as car 0.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class CarPrefab
    {
        /// <summary>
        /// Makes the car database and registers it under "CarDatabase", the same name it is given.
        /// Its "items" dictionary is filled through Fields.Set, so that field name must stay exact.
        /// </summary>
        public static void Register()
        {
            var database = ScriptableObject.CreateInstance<CarDatabase>();
            database.name = "CarDatabase";
            // The car is key 0, and its CarDataEntry also carries index 0, so the two numbers must
            // change together.
            Fields.Set(database, "items", new Dictionary<int, CarDataEntry> { { 0, new CarDataEntry(Build(), 0) } });
            Resources.Register("CarDatabase", database);
        }

        public static GameObject Build() => Prefabs.Asset(() =>
        {
            var root = new GameObject("Car");
            var body = root.AddComponent<Rigidbody>();
            body.mass = 100f;
            body.angularDrag = 2f;
            // Kept in a variable so the seat loop can hand it to the driver's seat alone.
            var input = root.AddComponent<GenericInputHandler>();
            var sounds = root.AddComponent<VehicleSoundHandler>();
            sounds.m_movementLoopEvent = "event:/Vehicles/Drive";
            sounds.skidLoopEvent = "event:/Vehicles/Skid";
            sounds.brakeLoopEvent = "event:/Vehicles/Brake";
            var car = root.AddComponent<Car>();
            car.mainRig = body;
            car.baseForce = 3f;
            car.baseTorque = 1f;
            car.sideDrag = 5f;
            car.flatDrag = 0.01f;
            car.flatDragExponent = 2f;
            car.flatFlatDrag = 0.1f;
            car.flatAngularDrag = 2f;
            car.followVel = 0f;
            car.antiGrav = 2f;
            // Both curves are flat: helpPerY is 1 from -1 to 1, and the extra side drag is 0 from
            // 0° to 90°.
            car.helpPerY = AnimationCurve.Constant(-1f, 1f, 1f);
            car.additionalSideDragPerAngle = AnimationCurve.Constant(0f, 90f, 0f);
            GameObject chassis = Ui.Plain(root.transform, "Body");
            chassis.AddComponent<BoxCollider>().size = new Vector3(2f, 0.6f, 4f);
            chassis.AddComponent<Damagable>();

            // A side of -1 is the driver, whose seat sits at x = -0.5. Its exit sits at -2 inside
            // the seat, so at -2.5 in car space. The passenger mirrors this at +0.5 and +2.5.
            foreach ((string name, float side) in new[] { ("DriverSeat", -1f), ("PassengerSeat", 1f) })
            {
                GameObject seatObject = Ui.Plain(root.transform, name, new Vector3(side * 0.5f, 0.7f, 0f));
                seatObject.AddComponent<BoxCollider>().size = new Vector3(0.7f, 0.8f, 0.7f);
                var seat = seatObject.AddComponent<Seat>();
                // Only the driver's seat drives the car, but both seats take the body's velocity.
                if (side < 0f) seat.inputHandler = input;
                seat.inheritVelocityFromRig = body;
                Ui.Plain(seatObject.transform, "Exit", new Vector3(side * 2f, 0f, 0f)).AddComponent<SeatExit>();
            }

            Transform wheels = Ui.Plain(root.transform, "Wheels").transform;
            foreach ((string name, Vector3 at) in new[] { ("WheelFL", new Vector3(-1f, 0f, 1.5f)), ("WheelFR", new Vector3(1f, 0f, 1.5f)), ("WheelRL", new Vector3(-1f, 0f, -1.5f)), ("WheelRR", new Vector3(1f, 0f, -1.5f)) })
            {
                GameObject wheelObject = Ui.Plain(wheels, name, at);
                var hover = wheelObject.AddComponent<HoverRaycaster>();
                // The wheels raycast against the "Map" layer only.
                hover.hoverMask = LayerMask.GetMask("Map");
                // The hover curve goes linearly from 1 at 0 down to 0 at 2, so it is 0.5 at 1.
                hover.hoverCurve = AnimationCurve.Linear(0f, 1f, 2f, 0f);
                hover.hoverForce = 7f;
                hover.hoverDrag = 20f;
                // This is true for the wheels at x = +1, which are WheelFR and WheelRR.
                hover.rightWheel = at.x > 0f;
                // An empty array, not null, because there are no particle parts to break off.
                wheelObject.AddComponent<Wheel>().destroyParts = new ParticleSystem[0];
                wheelObject.AddComponent<Damagable>();
                Ui.Plain(wheelObject.transform, "Tire").AddComponent<SphereCollider>().radius = 0.4f;
            }
            return root;
        });
    }
}
