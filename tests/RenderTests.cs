// Time of day, terrain tools and particle effects, through the project's components on
// the rendering stand-ins.
using DeepSky.Haze;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its scene from plain GameObjects and EngineTest's Make, drives it for a
    /// frame or a call, and then reads back the values the component wrote.
    /// </summary>
    public class RenderTests : EngineTest
    {
        [Fact]
        public void SmoothTerrainUnderBuildingFlattensTheGroundUnderItToItsHeight()
        {
            var terrain = Make<Terrain>();
            // The heightmap has 101 samples over 100 units, one sample per unit, so sample (50,
            // 50) lies right under the building at world (50, 50).
            terrain.terrainData = new TerrainData { heightmapResolution = 101, size = new Vector3(100f, 50f, 100f) };
            var building = Make<SmoothTerrainUnderBuilding>();
            building.transform.position = new Vector3(50f, 10f, 50f);

            // After Go, the sample under the building sits at the building's height of 10, while
            // the far corner sample (0, 0) keeps its height of 0.
            building.Go();

            Assert.Equal(10f, terrain.terrainData.GetHeight(50, 50), 3);
            Assert.Equal(0f, terrain.terrainData.GetHeight(0, 0));
        }

        [Fact]
        public void ParticleParentScalesItsCopiedParticlesByDamageAndPlaysThem()
        {
            // The effect is made between the two BuildingAssets switches and serves only as the
            // source that Play copies; the last assert checks that its own start size stays at 1.
            Engine.BuildingAssets = true;
            var effect = new GameObject("effect").AddComponent<ParticleSystem>();
            var main = effect.main;
            main.startSize = new ParticleSystem.MinMaxCurve(1f, 2f);
            Engine.BuildingAssets = false;
            var parent = Make<ParticleParent>();
            parent.particleObject = effect.gameObject;
            // One frame lets the parent start up before Play is called.
            Engine.RunFrame();

            // With 50 and 1, the copy's start size goes from the source's 1 to 2 up to 2 to 4, a
            // factor of two.
            parent.Play(50f, 1f);

            ParticleSystem copy = parent.GetComponentInChildren<ParticleSystem>();
            Assert.NotSame(effect, copy);
            Assert.True(copy.isPlaying);
            Assert.Equal(2f, copy.main.startSize.constantMin);
            Assert.Equal(4f, copy.main.startSize.constantMax);
            Assert.Equal(1f, effect.main.startSize.constantMin);
        }
    
        [Fact]
        public void DayAndNightCycleBlendsTheSunBetweenTheKeyframesAroundTheSyncedTime()
        {
            var cycle = new GameObject("sky").AddComponent<DayAndNightCycle>();
            cycle.timeFrames = new[]
            {
                new DayAndNightCycle.TimeOfDay { time = 0f, lightStr = 0f, exposure = 0f, sunColor = Color.red },
                new DayAndNightCycle.TimeOfDay { time = 1f, lightStr = 4f, exposure = 1f, sunColor = Color.blue },
            };
            // With random changes off and a day a million seconds long, the one frame run after
            // the sync barely moves the time away from 0.5.
            cycle.ignoreRandom = true;
            cycle.dayLenght = 1e6f;
            // The cycle writes to its light, grading profile, sky, sun and ocean materials and
            // haze objects, so each of them is set before it runs.
            cycle.light = Make<Light>();
            cycle.defaultUI = ScriptableObject.CreateInstance<PostProcessingProfile>();
            cycle.skyMat = new Material(Shader.Find("Sky"));
            cycle.sunMat = new Material(Shader.Find("Sun"));
            cycle.oceanMat = new Material(Shader.Find("Ocean"));
            cycle.core = Make<DS_HazeCore>();
            cycle.zone = Make<DS_HazeZone>();

            // Time 0.5 lies halfway between the keyframes at 0 and 1. Intensity 0 to 4 gives 2,
            // red to blue gives 0.5 red and 0.5 blue, and exposure 0 to 1 gives 0.5, which the
            // asserts read back from the light, the profile and the haze core.
            cycle.SyncTimeOfDay(0.5f);
            Engine.RunFrame();

            Assert.Equal(2f, cycle.light.intensity, 3);
            Assert.Equal(0.5f, cycle.light.color.r, 3);
            Assert.Equal(0.5f, cycle.light.color.b, 3);
            Assert.Equal(0.5f, cycle.defaultUI.colorGrading.settings.basic.postExposure, 3);
            Assert.Equal(0.5f, cycle.core.Time, 3);
        }
    }
}
