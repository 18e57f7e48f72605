using UnityEngine;

/// <summary>
/// Debug logging for the utility classes.
/// </summary>
public static class DebugText
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }
}
