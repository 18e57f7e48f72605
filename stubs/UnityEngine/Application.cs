// Stand-in for Unity's Application: paths and platform come from EngineHost; level loads run the scene builder
// the host registered (EngineHost.RegisterScene / SceneBuilder) on a later frame; Quit sets EngineHost.QuitRequested.
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.DataPath, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        public static void Quit() { EngineHost.QuitRequested = true; }

        // Replaces every object not kept by DontDestroyOnLoad with the level's.
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineHost.BeginLoad(levelName, false); }

        // Adds the level's objects to the current ones.
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return EngineHost.BeginLoad(levelName, true); }
    }
}
