using UnityEngine;

/// <summary>
/// Holds the local game version that the online version check compares against.
/// </summary>
public class VersionTracker : MonoBehaviour
{
    public string VersionNumber;
}
