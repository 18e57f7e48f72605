// Stand-in for Unity's Debug: messages go to standard output (unless EngineHost.LogToStdout is off) and to
// EngineHost.Log. This is a release build: isDebugBuild is false.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { EngineHost.WriteLog("Log", message); }
        public static void LogWarning(object message) { EngineHost.WriteLog("Warning", message); }
        public static void LogError(object message) { EngineHost.WriteLog("Error", message); }
        public static void LogError(object message, Object context) { EngineHost.WriteLog("Error", message); }
        public static void LogException(Exception exception) { EngineHost.WriteLog("Exception", exception); }
    }
}
