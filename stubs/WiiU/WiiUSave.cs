// Stand-in for Unity for Wii U's save API (WiiUSave, WiiUSAVECommand, WiiUPlayerPrefsHelper). Saves live in
// plain files under Application.persistentDataPath: a save command makes sure that folder exists, reports
// the free space of the disk it is on, and answers success.
using System;
using System.IO;

namespace UnityEngine
{
    public static class WiiUSave
    {
        public enum FSStatus
        {
            OK = 0
        }

        /// <summary>The one signed-in account.</summary>
        public static byte accountNo
        {
            get { return 1; }
        }

        public static WiiUSAVECommand SaveCommand(byte accountNo)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            return new WiiUSAVECommand();
        }
    }

    public class WiiUSAVECommand : IDisposable
    {
        internal WiiUSAVECommand()
        {
        }

        public WiiUSave.FSStatus GetFreeSpaceSize(ref long freeSpace)
        {
            freeSpace = new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace;
            return WiiUSave.FSStatus.OK;
        }

        /// <summary>Files are written straight to disk, so there is nothing left to commit.</summary>
        public WiiUSave.FSStatus FlushQuota()
        {
            return WiiUSave.FSStatus.OK;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The raw PlayerPrefs blob, kept in a file under persistentDataPath (null until written).</summary>
    public static class WiiUPlayerPrefsHelper
    {
        private const string FileName = "wiiu_playerprefs.bin";

        public static byte[] rawData
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                return File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
            set
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (value == null)
                {
                    File.Delete(path);
                }
                else
                {
                    File.WriteAllBytes(path, value);
                }
            }
        }
    }
}
