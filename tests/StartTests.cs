// The start: scene 0 is built, frames run from the input lines, and the run ends with the input.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void TheStartBuildsTheMainMenuAndRunsAFramePerInputLine()
        {
            Host.Program.Start(DataFolder);
            int before = Time.frameCount;
            var output = new StringWriter();

            Host.Program.Run(new StringReader("Escape\nwait 5\nshow\n"), output);

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(before + 6, Time.frameCount);
            Assert.Contains("scene: MainMenu", output.ToString());
        }
    }
}
