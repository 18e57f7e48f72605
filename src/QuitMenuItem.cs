using UnityEngine;

/// <summary>
/// On receiving a trigger event, quits the application
/// </summary>
public class QuitMenuItem : MonoBehaviour 
{
    #region Public Methods
    void OnItemTriggered()
    {
        // Has no effect in the Unity editor or on platforms that ignore quit requests.
        Application.Quit();
    }
    #endregion
}
