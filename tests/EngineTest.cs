// Test helper: every test starts as a new process of the program would, from a fresh engine with its
// own data folder: the project's classes and the stand-ins keep state in static fields, which a real
// start has at their first values. The engine's state is static, so tests run one at a time. A test
// that signs in gives the backend stand-ins its own settings file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using PlayFab;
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
            NewProcess();
            DataFolder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = DataFolder;
        }

        public virtual void Dispose()
        {
            NewProcess();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }

        protected static T Make<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();

        /// <summary>The backend settings of a signed-in test: the Steam user, the title, the player and
        /// the game server's region at 127.0.0.1.</summary>
        protected const string BackendSettings = @"{
  ""Steam"": { ""SteamId"": 76561197960265729, ""PersonaName"": ""Tester"" },
  ""PlayFab"": { ""TitleId"": ""TEST"", ""PlayFabId"": ""00000000000000F1"", ""TitleData"": { ""SERVER_IP_TEST"": ""Test=127.0.0.1"" } }
}";

        /// <summary>Points the backend stand-ins at a settings file in this test's data folder.</summary>
        protected void UseBackendSettings(string settings = BackendSettings)
        {
            Directory.CreateDirectory(DataFolder);
            PlayFabSettings.LocalSettingsPath = Path.Combine(DataFolder, "backend-settings.json");
            File.WriteAllText(PlayFabSettings.LocalSettingsPath, settings);
        }

        /// <summary>Resets the engine, sets every static field of the project's types and of the
        /// stand-ins back as a new process has it (unset, then as their static constructors set them),
        /// and lets the collector end the callback registrations of the objects the engine forgot.</summary>
        protected static void NewProcess()
        {
            Engine.Reset();
            foreach (Assembly assembly in new[] { typeof(Player).Assembly, typeof(Engine).Assembly })
            {
                foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
                {
                    ResetStatics(type);
                    if (type.BaseType != null && type.BaseType.IsConstructedGenericType && type.BaseType.Assembly == assembly) ResetStatics(type.BaseType);
                }
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private static void ResetStatics(Type type)
        {
            FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
            foreach (FieldInfo field in fields) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            if (type.TypeInitializer == null) return;
            // Reflection does not run a static constructor twice; a call from a dynamic method does.
            var rerun = new DynamicMethod("Rerun" + type.Name, null, Type.EmptyTypes, type.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
    }
}
