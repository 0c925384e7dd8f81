// The start: points the data folder, registers the resources and the scene builders, loads scene 0
// (the main menu) and runs frames, one input line at a time, until Application.Quit or the end of input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataFolder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data");
            Start(dataFolder);
            Run(Console.In, Console.Out);
            Engine.Shutdown();
            return 0;
        }

        /// <summary>Sets up the engine's part and loads scene 0.</summary>
        public static void Start(string dataFolder)
        {
            Application.persistentDataPath = Path.GetFullPath(dataFolder);
            Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.RunFrame();
        }

        /// <summary>Runs one frame per input line (or more, for "wait N") until quit or the input ends.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int frames = Commands.Execute(line, output);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.RunFrame();
            }
        }
    }
}
