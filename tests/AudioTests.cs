// Audio: a hit plays the one-shot of the ground type its surface's tag names.
using FMODUnity;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AudioTests : EngineTest
    {
        [Fact]
        public void AHitOnAWoodenSurfacePlaysTheWoodOneShotWhereItHit()
        {
            // PlayedOneShots is a static record shared by every test, so it is cleared first and
            // Assert.Single then sees only the sound this hit plays.
            RuntimeManager.PlayedOneShots.Clear();
            var sfx = Make<OneShotSFXGroundType>();
            sfx.Ground = "event:/Hit/Ground";
            sfx.Wood = "event:/Hit/Wood";
            // The surface's tag is the only input naming the ground type; Ground is given a path
            // too, so the test shows that Wood is picked instead of it.
            var surface = new GameObject("plank") { tag = "Wood" };

            sfx.PlaySound(TagToGroundID.GetGroundID(surface.tag), new Vector3(1f, 2f, 3f));

            RuntimeManager.OneShot played = Assert.Single(RuntimeManager.PlayedOneShots);
            Assert.Equal("event:/Hit/Wood", played.path);
            Assert.Equal(new Vector3(1f, 2f, 3f), played.position);
        }
    }
}
