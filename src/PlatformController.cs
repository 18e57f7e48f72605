using UnityEngine;

/// <summary>
/// Reports which platform the build is running on and whether a platform flag set includes it.
/// </summary>
public class PlatformController : MonoBehaviour
{
    [SerializeField]
    private CustomRuntimePlatforms _DebugPlatform = CustomRuntimePlatforms.Standalone;

    private static CustomRuntimePlatforms _DebugRuntimePlatform = CustomRuntimePlatforms.Standalone;

    private void Awake()
    {
        _DebugRuntimePlatform = _DebugPlatform;
    }

    public static CustomRuntimePlatforms GetCurrentPlatform()
    {
        // Always returns Wii; _DebugPlatform is stored but never read here.
        return CustomRuntimePlatforms.Wii;
    }

    public static bool IsItemOnPlatform(CustomRuntimePlatforms platform)
    {
        // Flag test: true when every bit of the current platform is set in the given mask.
        return (platform & GetCurrentPlatform()) == GetCurrentPlatform();
    }
}
