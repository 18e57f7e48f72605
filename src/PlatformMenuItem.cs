/*
 * Destroys its GameObject in Awake when the current platform is not among the flags chosen in the
 * inspector.
 */
using UnityEngine;

public class PlatformMenuItem : MonoBehaviour 
{
    [SerializeField, EnumFlags]
    private CustomRuntimePlatforms _PossiblePlatforms = CustomRuntimePlatforms.Standalone;
    
    private void Awake()
    {
        if (!IsAllowedOnCurrentPlatform())
        {
            Destroy(gameObject);
        }
    }

    public bool IsAllowedOnCurrentPlatform()
    {
        CustomRuntimePlatforms currentPlatform = PlatformController.GetCurrentPlatform();
        // Passes only when every bit of the current platform is also set in the allowed mask.
        return (currentPlatform & _PossiblePlatforms) == currentPlatform;
    }
}
