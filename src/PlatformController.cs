/*
 * Keeps the current platform in a static field: it holds the command-line value until Awake copies
 * in the inspector value.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour
{
    [SerializeField]
    private CustomRuntimePlatforms _DebugPlatform = EnvironmentVariableChecker.GetPlatformFromCommandLine();

    private static CustomRuntimePlatforms _DebugRuntimePlatform = EnvironmentVariableChecker.GetPlatformFromCommandLine();

    private void Awake()
    {
        _DebugRuntimePlatform = _DebugPlatform;
    }

    public static CustomRuntimePlatforms GetCurrentPlatform()
    {
        return _DebugRuntimePlatform;
    }

    public static bool IsItemOnPlatform(CustomRuntimePlatforms platform)
    {
        // True when every bit of the current platform is in the mask; for example, PS4 passes
        // against PS4|XBox.
        return (platform & GetCurrentPlatform()) == GetCurrentPlatform();
    }
}
