// scratch
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class PlayerTests : EngineTest
    {
        private readonly ITestOutputHelper m_Out;
        private readonly List<string> m_Log = new List<string>();

        public PlayerTests(ITestOutputHelper output)
        {
            m_Out = output;
            Debug.LogHandler = (t, m) => m_Log.Add(t + ": " + m);
        }

        private static Player Spawn()
        {
            Host.OfflineScene.Build();
            Engine.RunFrame();
            return Player.localPlayer;
        }

        [Fact]
        public void J13()
        {
            Player player = Spawn();
            Assert.NotNull(player);
            Assert.True(InventoryUI.instance != null);
            Assert.True(player.m_studioListener.enabled);
            Dump();
        }

        [Fact]
        public void J14()
        {
            Player player = Spawn();
            Vector3 start = player.m_hip.transform.position;
            Input.Hold(KeyCode.W);
            for (int i = 0; i < 60; i++) Engine.RunFrame();
            Vector3 end = player.m_hip.transform.position;
            m_Out.WriteLine(start + " -> " + end);
            Dump();
            Assert.True(end.z > start.z + 0.5f);
        }

        private void Dump()
        {
            var seen = new HashSet<string>();
            foreach (string l in m_Log)
            {
                string[] lines = l.Split('\n');
                string key = string.Join("\n", lines, 0, System.Math.Min(3, lines.Length));
                if (seen.Add(key)) m_Out.WriteLine(key);
            }
            Assert.Empty(m_Log);
        }

        [Fact]
        public void Scratch()
        {
            Host.OfflineScene.Build();
            for (int i = 0; i < 10; i++) Engine.RunFrame();
            var seen = new HashSet<string>();
            foreach (string l in m_Log)
            {
                string[] lines = l.Split('\n');
                string key = string.Join("\n", lines, 0, System.Math.Min(3, lines.Length));
                if (seen.Add(key)) m_Out.WriteLine(key);
            }
            Assert.Empty(m_Log);
        }
    }
}
