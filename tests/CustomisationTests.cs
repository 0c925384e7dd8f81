// Character customisation: the chosen gear loadout is kept across a restart.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CustomisationTests : EngineTest
    {
        [Fact]
        public void TheSavedGearLoadoutIsLoadedAgainAfterARestart()
        {
            Host.Databases.Register();
            GearDatabase.Instance.SaveLocalGear(new[] { 3, 7, 2, 5 });

            // NewProcess wipes static state as a restart would, so the data folder has to be set
            // again, and only the saved file can carry the loadout across.
            NewProcess();
            Application.persistentDataPath = DataFolder;
            Host.Databases.Register();

            Assert.Equal(new[] { 3, 7, 2, 5 }, GearDatabase.Instance.LoadLocalGear());
        }
    }
}
