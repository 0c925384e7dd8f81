// Force helpers (one driven by a collision message), ground rays and impact spawns, run through the frame loop and the physics step;
// the step's contacts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// These tests run force, gravity, ground and impact helpers through the frame loop and the
    /// physics step, checking speeds and positions against the number of fixed steps taken.
    /// </summary>
    public class PhysicsTests : EngineTest
    {
        /// <summary>
        /// Steps counts the fixed steps so far by rounding fixedTime / fixedDeltaTime. For example,
        /// a 0.02 s step after 0.5 s gives 25.
        /// </summary>
        private static float Steps => Mathf.RoundToInt(Time.fixedTime / Time.fixedDeltaTime);

        /// <summary>
        /// Gravity is off by default, so only the force under test moves the body.
        /// </summary>
        private static Rigidbody Body(string name, float mass = 1f, bool gravity = false)
        {
            var body = new GameObject(name).AddComponent<Rigidbody>();
            body.mass = mass;
            body.useGravity = gravity;
            return body;
        }

        private static BoxCollider Box(string name, Vector3 position, Vector3 size, string layer)
        {
            var box = new GameObject(name).AddComponent<BoxCollider>();
            box.transform.position = position;
            box.size = size;
            box.gameObject.layer = LayerMask.NameToLayer(layer);
            return box;
        }

        [Fact]
        public void AddForceToTargetPullsTheTargetByForceOverMass()
        {
            // The head lies 10 m along z, inside the curve's range of 0 to 100 where the curve is
            // 1. A force of 4 on a mass of 2 adds 2 × fixedDeltaTime to the speed at every step.
            Rigidbody target = Body("target", mass: 2f);
            var puller = Make<AddForceToTarget>("puller");
            var head = new GameObject("head").AddComponent<Head>();
            head.transform.SetParent(puller.transform);
            head.transform.position = new Vector3(0f, 0f, 10f);
            puller.target = target;
            puller.force = 4f;
            puller.forceByRangeCurve = AnimationCurve.Constant(0f, 100f, 1f);

            Engine.RunSeconds(0.5f);

            // For example, 25 steps of 0.02 s give 4 / 2 × 25 × 0.02 = 1 along z.
            Assert.Equal(4f / 2f * Steps * Time.fixedDeltaTime, target.velocity.z, 3);
        }

        [Fact]
        public void AddForceEventUpChangesTheSpeedByItsForceAtTheNextStep()
        {
            Rigidbody body = Body("crate", mass: 10f);
            var push = body.gameObject.AddComponent<AddForceEvent>();
            push.rig = body;
            push.force = 3f;
            push.forceDirection = AddForceEvent.ForceDirection.up;

            push.Go();
            Engine.RunSeconds(0.1f);

            // A force of 3 on a mass of 10 still leaves an upward speed of exactly 3, so the push
            // changes speed without dividing by mass.
            Assert.Equal(3f, body.velocity.y, 4);
            // Without gravity that speed holds from the first step on, so the height is 3 × steps
            // × step length.
            Assert.Equal(3f * Steps * Time.fixedDeltaTime, body.position.y, 3);
        }

        [Fact]
        public void ForceTowardsPushingOffCentreAlsoTurnsTheBody()
        {
            Rigidbody body = Body("boat");
            body.transform.position = new Vector3(5f, 0f, 0f);
            body.gameObject.AddComponent<BoxCollider>();
            var point = new GameObject("point").AddComponent<ForcePosition>();
            point.transform.SetParent(body.transform);
            // The force point sits 1 m to +x of the body's centre, at (6, 0, 0), with the target
            // straight ahead of it along +z.
            point.transform.localPosition = new Vector3(1f, 0f, 0f);
            var pull = body.gameObject.AddComponent<ForceTowards>();
            pull.target = new GameObject("target").transform;
            pull.target.position = new Vector3(6f, 0f, 10f);
            pull.force = 1f;

            Engine.RunSeconds(0.1f);

            Assert.True(body.velocity.z > 0f);
            // A push along +z applied 1 m to +x gives the torque (1,0,0) × (0,0,1) = (0,-1,0), so
            // the body turns with negative y spin.
            Assert.True(body.angularVelocity.y < 0f);
            // A small negative yaw reads back as an Euler angle just under 360, hence above 180.
            Assert.True(body.rotation.eulerAngles.y > 180f);
        }

        [Fact]
        public void TurnOnGravityLetsTheBodiesFallOnlyAfterItsDelay()
        {
            var root = Make<TurnOnGravity>("root");
            // The stone is made without gravity, so it can only fall once TurnOnGravity acts on it
            // after 0.3 s.
            root.mTurnOnAfterSec = 0.3f;
            Rigidbody body = Body("stone");
            body.transform.SetParent(root.transform);
            body.transform.position = new Vector3(0f, 10f, 0f);

            Engine.RunSeconds(0.2f);
            // At 0.2 s the delay has not run out and the stone has not moved.
            Assert.Equal(10f, body.position.y);

            Engine.RunSeconds(0.3f);
            Assert.True(body.velocity.y < 0f);
            Assert.True(body.position.y < 10f);
        }

        [Fact]
        public void ApplyForcesToAllRigidsPushesAlongEachBodysOwnForward()
        {
            var forces = Make<ApplyForcesToAllRigids>("forces");
            forces.mRelativeForce = Vector3.forward;
            forces.mForceCurve = AnimationCurve.Constant(0f, 100f, 1f);
            Rigidbody body = Body("turned");
            body.transform.SetParent(forces.transform);
            // A 90° yaw turns the body's forward to +x, so a forward relative force shows up on x
            // and not on z.
            body.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

            Engine.RunSeconds(0.2f);

            Assert.True(body.velocity.x > 0f);
            Assert.Equal(0f, body.velocity.z, 4);
        }

        [Fact]
        public void AddForceByCollisionPushesAlongTheContactNormalOnlyOffTheMapLayer()
        {
            Rigidbody body = Body("ball");
            var bounce = body.gameObject.AddComponent<AddForceByCollision>();
            bounce.rig = body;
            bounce.amout = 2f;
            BoxCollider floor = Box("floor", Vector3.zero, Vector3.one, "Map");
            BoxCollider crate = Box("crate", Vector3.zero, Vector3.one, "Default");
            var contact = new ContactPoint(Vector3.zero, Vector3.up);

            // The crate is on the Default layer. Two frames later the body is still at rest, so a
            // touch off any other layer than Map pushes nothing.
            Engine.CallMessage(bounce, "OnCollisionEnter", new Collision(crate, new Vector3(0f, -4f, 0f), Vector3.zero, contact));
            Engine.RunFrame();
            Engine.RunFrame();
            Assert.Equal(Vector3.zero, body.velocity);

            Engine.CallMessage(bounce, "OnCollisionEnter", new Collision(floor, new Vector3(0f, -4f, 0f), Vector3.zero, contact));
            Engine.RunFrame();
            // With mass 1, the expected 4 × 2 × fixedDeltaTime equals a force of 4 × amout along
            // the up normal, applied for one step.
            Assert.Equal(4f * 2f * Time.fixedDeltaTime, body.velocity.y, 4);
        }

        [Fact]
        public void ABodyLandingOnTheGroundIsPushedOutAndBothSidesHearTheTouchBeginThenStay()
        {
            // The ground is 1 m thick and centred at -0.5, so its top is at y = 0.
            BoxCollider ground = Box("ground", new Vector3(0f, -0.5f, 0f), new Vector3(10f, 1f, 10f), "Map");
            Rigidbody crate = Body("crate", gravity: true);
            crate.gameObject.AddComponent<BoxCollider>();
            crate.position = new Vector3(0f, 2f, 0f);
            var touches = new List<string>();
            Vector3 normal = Vector3.zero;
            foreach (Component side in new Component[] { crate, ground })
            {
                var relay = side.gameObject.AddComponent<CollisionAction>();
                relay.enterAction = c => { touches.Add(side.name + " meets " + c.gameObject.name); if (side == crate) normal = c.contacts[0].normal; };
                relay.stayAction = c => touches.Add(side.name + " stays");
            }

            Engine.RunSeconds(1.5f);

            // The unit crate comes to rest with its centre half a metre above the top of the
            // ground.
            Assert.Equal(0.5f, crate.position.y, 3);
            Assert.Equal(0f, crate.velocity.y, 3);
            Assert.Equal(Vector3.up, normal);
            // Each side hears the touch begin once, crate before ground, and then each hears it
            // stay.
            Assert.Equal(new[] { "crate meets ground", "ground meets crate", "crate stays", "ground stays" }, touches.Take(4));
            Assert.Equal(2, touches.Count(t => t.Contains("meets")));
        }

        [Fact]
        public void RaycastFindsTheGroundOnItsMaskOnlyAndFallsBackWithoutIt()
        {
            // The ground is 2 m tall and centred at the origin, so its top is at y = 1. The roof
            // at y = 5 is on Default and is skipped by the Terrain mask.
            BoxCollider ground = Box("ground", Vector3.zero, new Vector3(10f, 2f, 10f), "Terrain");
            Box("roof", new Vector3(0f, 5f, 0f), new Vector3(10f, 1f, 10f), "Default");
            var ray = Make<Raycast>("probe");
            ray.transform.position = new Vector3(1f, 20f, 1f);
            ray.mask = LayerMask.GetMask("Terrain");

            Engine.RunFrame();
            Assert.Equal(1f, ray.groundHeight, 4);
            Assert.Equal(Vector3.up, ray.normal);

            ground.enabled = false;
            Engine.RunFrame();
            // With the ground disabled, nothing on the mask is hit and groundHeight takes its
            // fallback value of 120.
            Assert.Equal(120f, ray.groundHeight);
        }

        [Fact]
        public void SnapToGroundSitsOnATiltedGroundFacingAlongItsNormal()
        {
            BoxCollider slope = Box("slope", Vector3.zero, new Vector3(20f, 2f, 20f), "Map");
            // The slope is tilted 30° about x, so its top face lies 1 m from the origin along the
            // tilted up vector.
            slope.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
            var snap = Make<SnapToGround>("rock");
            snap.transform.position = new Vector3(0f, 10f, 0f);

            snap.Go();

            Vector3 normal = Quaternion.Euler(30f, 0f, 0f) * Vector3.up;
            Assert.True(Vector3.Distance(normal, snap.transform.forward) < 1e-4f);
            // A dot product of 1 with the normal puts the rock on that top face. Its forward
            // matches the normal, and x stays 0.
            Assert.Equal(1f, Vector3.Dot(snap.transform.position, normal), 4);
            Assert.Equal(0f, snap.transform.position.x, 4);
        }

        [Fact]
        public void ExplodeOnImpactSpawnsItsExplosionWhereTheRayHitFacingOut()
        {
            Box("wall", new Vector3(0f, 0f, 10f), new Vector3(4f, 4f, 2f), "Default");
            // The explosion object is made while BuildingAssets is on, so the only object found
            // afterwards by name is the clone.
            Engine.BuildingAssets = true;
            var explosion = new GameObject("boom");
            Engine.BuildingAssets = false;
            var grenade = Make<ExplodeOnImpact>("grenade");
            grenade.mExplosion = explosion;

            Assert.True(Physics.Raycast(new Ray(new Vector3(1f, 0f, 0f), Vector3.forward), out RaycastHit hit, 100f));
            grenade.ExplodeShit(hit);

            GameObject spawned = GameObject.Find("boom(Clone)");
            // The wall's near face is at z = 10 - 1 = 9. A ray from (1,0,0) along +z hits it at
            // (1,0,9), where the surface normal points back along -z.
            Assert.Equal(new Vector3(1f, 0f, 9f), spawned.transform.position);
            Assert.True(Vector3.Distance(Vector3.back, spawned.transform.forward) < 1e-4f);
        }
    }
}
