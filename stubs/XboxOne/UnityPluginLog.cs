// Stand-in for the Xbox One plug-ins' log (UnityPluginLog): the plug-ins' messages go to OnLog and,
// when Create named a file, are appended to it.
using System.IO;

namespace UnityPluginLog
{
    public enum LogChannels
    {
        LogChannelInfo,
        LogChannelError,
        LogChannelFatal
    }

    public delegate void LogHandler(LogChannels channels, string message);

    public static class PluginLogManager
    {
        public static event LogHandler OnLog;

        private static string logFile;

        public static void Create(string logFile)
        {
            PluginLogManager.logFile = logFile;
        }

        internal static void Write(LogChannels channel, string message)
        {
            if (!string.IsNullOrEmpty(logFile))
            {
                File.AppendAllText(logFile, channel + ": " + message + "\n");
            }
            if (OnLog != null)
            {
                OnLog(channel, message);
            }
        }

        internal static void Reset()
        {
            OnLog = null;
            logFile = null;
        }
    }
}
