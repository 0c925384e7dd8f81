// J07 character customisation: the chosen gear loadout is kept across a restart.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CustomisationTests : EngineTest
    {
        [Fact]
        public void TheSavedGearLoadoutIsLoadedAgainAfterARestart()
        {
            Resources.Register("Gear Database", ScriptableObject.CreateInstance<GearDatabase>());
            GearDatabase.Instance.SaveLocalGear(new[] { 3, 7, 2, 5 });

            Application.persistentDataPath = DataFolder;

            Assert.Equal(new[] { 3, 7, 2, 5 }, GearDatabase.Instance.LoadLocalGear());
        }
    }
}
