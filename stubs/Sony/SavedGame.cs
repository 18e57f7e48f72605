// Stand-in for Sony's PS4 saved-games plug-in (Sony.PS4.SavedGame): each slot is a file under
// Application.persistentDataPath/ps4-savedata/user<id>/<dirName>/<fileName>. Save, load and delete
// requests are carried out and their events raised on the next Main.Update(), the per-frame pump the
// game calls; no system dialog is shown (the game asks for none).
using System.Collections.Generic;
using System.IO;

namespace Sony.PS4.SavedGame
{
    public enum ErrorCode
    {
        SG_OK = 0,
        SG_ERR_NOT_INITIALISED
    }

    public class Messages
    {
        public enum MessageType
        {
            Log,
            LogWarning,
            LogError,
            SaveComplete,
            SaveNoSpace,
            SaveError,
            LoadComplete,
            LoadError,
            LoadNoData,
            DeleteComplete
        }

        public class PluginMessage
        {
            public MessageType type;
            private readonly string text;

            public PluginMessage(MessageType type, string text)
            {
                this.type = type;
                this.text = text;
            }

            public string Text { get { return text; } }
        }

        public delegate void EventHandler(PluginMessage msg);
    }

    public static class Main
    {
        public static event Messages.EventHandler OnLog;
        public static event Messages.EventHandler OnLogWarning;
        public static event Messages.EventHandler OnLogError;

        private static readonly Queue<global::System.Action> pending = new Queue<global::System.Action>();

        internal static bool Initialised { get; private set; }

        public static void Initialise()
        {
            if (!Initialised)
            {
                Initialised = true;
                Log(Messages.MessageType.Log, "saved-games plug-in initialised");
            }
        }

        /// <summary>Carries out the requests made since the last call and raises their events.</summary>
        public static void Update()
        {
            int count = pending.Count;
            for (int i = 0; i < count; i++)
            {
                pending.Dequeue()();
            }
        }

        internal static void Enqueue(global::System.Action action)
        {
            pending.Enqueue(action);
        }

        internal static void Log(Messages.MessageType type, string text)
        {
            Messages.EventHandler handler = type == Messages.MessageType.Log ? OnLog : type == Messages.MessageType.LogWarning ? OnLogWarning : OnLogError;
            if (handler != null)
            {
                handler(new Messages.PluginMessage(type, text));
            }
        }

        internal static void Reset()
        {
            Initialised = false;
            pending.Clear();
            OnLog = OnLogWarning = OnLogError = null;
            SaveLoad.ResetState();
        }
    }

    public static class SaveLoad
    {
        /// <summary>Answer of Exists when the slot has no saved game (SCE "save data not found").</summary>
        private const uint NotFound = 0x809F0008;

        public struct SavedGameSlotParams
        {
            public int userId;
            public string titleId;
            public string dirName;
            public string fileName;
            public string title;
            public string newTitle;
            public string subTitle;
            public string iconPath;
            public int sizeKiB;
        }

        public static event Messages.EventHandler OnGameSaved;
        public static event Messages.EventHandler OnGameLoaded;
        public static event Messages.EventHandler OnGameDeleted;
        public static event Messages.EventHandler OnCanceled;
        public static event Messages.EventHandler OnSaveError;
        public static event Messages.EventHandler OnLoadError;
        public static event Messages.EventHandler OnLoadNoData;

        private static byte[] loadedGame;

        public static ErrorCode SaveGame(byte[] data, SavedGameSlotParams slotParams, bool useDialogs)
        {
            byte[] copy = (byte[])data.Clone();
            return Request(delegate
            {
                string path = PathOf(slotParams);
                if (slotParams.sizeKiB > 0 && copy.Length > slotParams.sizeKiB * 1024L)
                {
                    Raise(OnGameSaved, Messages.MessageType.SaveNoSpace, "save of " + copy.Length + " bytes exceeds " + slotParams.sizeKiB + " KiB");
                    return;
                }
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path + ".tmp", copy);
                    File.Move(path + ".tmp", path, true);
                }
                catch (global::System.Exception e)
                {
                    Raise(OnSaveError, Messages.MessageType.SaveError, e.Message);
                    return;
                }
                Main.Log(Messages.MessageType.Log, "saved " + copy.Length + " bytes to " + path);
                Raise(OnGameSaved, Messages.MessageType.SaveComplete, "saved");
            });
        }

        public static ErrorCode LoadGame(SavedGameSlotParams slotParams, bool useDialogs)
        {
            return Request(delegate
            {
                string path = PathOf(slotParams);
                if (!File.Exists(path))
                {
                    Raise(OnLoadNoData, Messages.MessageType.LoadNoData, "no saved game at " + path);
                    return;
                }
                try
                {
                    loadedGame = File.ReadAllBytes(path);
                }
                catch (global::System.Exception e)
                {
                    Raise(OnLoadError, Messages.MessageType.LoadError, e.Message);
                    return;
                }
                Main.Log(Messages.MessageType.Log, "loaded " + loadedGame.Length + " bytes from " + path);
                Raise(OnGameLoaded, Messages.MessageType.LoadComplete, "loaded");
            });
        }

        public static ErrorCode Delete(SavedGameSlotParams slotParams, bool useDialogs)
        {
            return Request(delegate
            {
                string path = PathOf(slotParams);
                try
                {
                    File.Delete(path);
                }
                catch (global::System.Exception e)
                {
                    Main.Log(Messages.MessageType.LogError, "delete failed: " + e.Message);
                    return;
                }
                Raise(OnGameDeleted, Messages.MessageType.DeleteComplete, "deleted " + path);
            });
        }

        /// <summary>0 when the slot holds a saved game, else the "not found" code.</summary>
        public static uint Exists(SavedGameSlotParams slotParams)
        {
            return File.Exists(PathOf(slotParams)) ? 0 : NotFound;
        }

        /// <summary>The bytes the last successful load read.</summary>
        public static byte[] GetLoadedGame()
        {
            return loadedGame;
        }

        internal static void ResetState()
        {
            OnGameSaved = OnGameLoaded = OnGameDeleted = OnCanceled = null;
            OnSaveError = OnLoadError = OnLoadNoData = null;
            loadedGame = null;
        }

        private static ErrorCode Request(global::System.Action request)
        {
            if (!Main.Initialised)
            {
                return ErrorCode.SG_ERR_NOT_INITIALISED;
            }
            Main.Enqueue(request);
            return ErrorCode.SG_OK;
        }

        private static string PathOf(SavedGameSlotParams slotParams)
        {
            string dir = Path.GetFileName(slotParams.dirName ?? string.Empty);
            string file = Path.GetFileName(slotParams.fileName ?? string.Empty);
            return Path.Combine(UnityEngine.Application.persistentDataPath, "ps4-savedata", "user" + slotParams.userId, dir.Length > 0 ? dir : "default", file.Length > 0 ? file : "savedata");
        }

        private static void Raise(Messages.EventHandler handler, Messages.MessageType type, string text)
        {
            if (handler != null)
            {
                handler(new Messages.PluginMessage(type, text));
            }
        }
    }
}
