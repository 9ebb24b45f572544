using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The engine's part of running the game: a fresh start of the scripts, the persistent
    /// objects, the scene builders, and the frames.
    /// </summary>
    public sealed class Host
    {
        static readonly Dictionary<FieldInfo, object> initialStatics = typeof(GlobalObject).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));

        public RuntimePlatform Platform = Application.platform;
        public string DataPath;

        /// <summary>Settings from the environment: GAME_PLATFORM and GAME_DATA_PATH.</summary>
        public static Host FromEnvironment()
        {
            var host = new Host { DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") };
            var platform = Environment.GetEnvironmentVariable("GAME_PLATFORM");
            if (!string.IsNullOrEmpty(platform)) host.Platform = Enum.Parse<RuntimePlatform>(platform, true);
            return host;
        }

        /// <summary>Starts the game as the engine opens it: the scripts' statics as compiled, then the scene.</summary>
        public void Start(string scene)
        {
            Engine.Reset();
            foreach (var pair in initialStatics) pair.Key.SetValue(null, pair.Value);
            Application.platform = Platform;
            Application.persistentDataPath = string.IsNullOrEmpty(DataPath) ? null : DataPath;
            SceneManager.Register("Boot", GameData.Build);
            SceneManager.LoadScene("Boot");
            if (scene != null) SceneManager.LoadScene(scene);
            Engine.RunFrame();
            Engine.RunFrame();
        }
    }
}
