// Transform helpers and timed removal, run through the frame loop.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HelperTests : EngineTest
    {
        [Fact]
        public void FollowTransformKeepsTheOffsetFromItsTargetAfterLateUpdate()
        {
            var target = new GameObject("target").transform;
            target.position = new Vector3(1f, 2f, 3f);
            var follower = Make<FollowTransform>();
            follower.target = target;
            follower.offset = Vector3.up;

            // After one frame the follower must sit at the target plus the offset: (1, 2, 3) + (0,
            // 1, 0) = (1, 3, 3).
            Engine.RunFrame();

            Assert.Equal(new Vector3(1f, 3f, 3f), follower.transform.position);
        }

        [Fact]
        public void FollowTransformInLocalModeUsesTheTargetsRotation()
        {
            var target = new GameObject("target").transform;
            target.rotation = Quaternion.Euler(0f, 90f, 0f);
            var follower = Make<FollowTransform>();
            follower.target = target;
            follower.offset = Vector3.forward;
            follower.local = true;

            Engine.RunFrame();

            // A 90° turn about y maps forward (0, 0, 1) to right (1, 0, 0), and the target stays
            // at the origin; the distance check allows for rounding in the rotation.
            Assert.True(Vector3.Distance(Vector3.right, follower.transform.position) < 1e-4f);
        }

        [Fact]
        public void RemoveAfterSecondsDestroysItsObjectOnceTheTimeIsUp()
        {
            var remover = Make<RemoveAfterSeconds>();
            remover.seconds = 1f;

            Engine.RunSeconds(0.5f);
            // Half a second is short of the 1 s, so the object still exists; its bool conversion
            // turns false once Unity destroys it.
            Assert.True(remover.gameObject);

            Engine.RunSeconds(0.6f);
            // The total of 1.1 s is past the limit.
            Assert.False(remover.gameObject);
        }
    }
}
