/*
 * Destroys its GameObject during Awake unless the game runs as a Windows player or in the Windows
 * editor.
 */
using UnityEngine;

public class WindowsOnlyItem : MonoBehaviour
{
    void Awake()
    {
        TryDestroyObject();
    }

    void TryDestroyObject()
    {
        if (IsAllowedOnPlatform()) { return; }

        Destroy(gameObject);
    }

    public bool IsAllowedOnPlatform()
    {
        return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor;

    }
}
