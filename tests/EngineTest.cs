// Test helper: every test starts from a fresh engine with its own data folder. The engine's state is
// static, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataFolder;

        protected EngineTest()
        {
            Engine.Reset();
            // Each test is a new start of the program: the sign-in attempts counted (and capped) per
            // process start again from none.
            typeof(PlayFabManager).GetField("_LOGIN_ATTEMPTS", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
            DataFolder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = DataFolder;
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }

        protected static T Make<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }
}
