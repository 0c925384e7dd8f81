// J41 terrain tools and J44 particle effects, through the project's components on the rendering
// stand-ins.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RenderTests : EngineTest
    {
        [Fact]
        public void SmoothTerrainUnderBuildingFlattensTheGroundUnderItToItsHeight()
        {
            var terrain = Make<Terrain>();
            terrain.terrainData = new TerrainData { heightmapResolution = 101, size = new Vector3(100f, 50f, 100f) };
            var building = Make<SmoothTerrainUnderBuilding>();
            building.transform.position = new Vector3(50f, 10f, 50f);

            building.Go();

            Assert.Equal(10f, terrain.terrainData.GetHeight(50, 50), 3);
            Assert.Equal(0f, terrain.terrainData.GetHeight(0, 0));
        }

        [Fact]
        public void ParticleParentScalesItsCopiedParticlesByDamageAndPlaysThem()
        {
            Engine.BuildingAssets = true;
            var effect = new GameObject("effect").AddComponent<ParticleSystem>();
            var main = effect.main;
            main.startSize = new ParticleSystem.MinMaxCurve(1f, 2f);
            Engine.BuildingAssets = false;
            var parent = Make<ParticleParent>();
            parent.particleObject = effect.gameObject;
            Engine.RunFrame();

            parent.Play(50f, 1f);

            ParticleSystem copy = parent.GetComponentInChildren<ParticleSystem>();
            Assert.NotSame(effect, copy);
            Assert.True(copy.isPlaying);
            Assert.Equal(2f, copy.main.startSize.constantMin);
            Assert.Equal(4f, copy.main.startSize.constantMax);
            Assert.Equal(1f, effect.main.startSize.constantMin);
        }
    }
}
