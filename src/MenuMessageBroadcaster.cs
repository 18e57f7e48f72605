using UnityEngine;

/// <summary>
/// Class used to send a notification to any game object
/// when the OnSelect callback is generated
/// </summary>
public class MenuMessageBroadcaster : MonoBehaviour 
{
    #region Fields
    [SerializeField]
    GameObject[] _ObjectsToBroadcast;
    #endregion

    #region Context-Based Event Methods
    /// <summary>
    /// Forwards the key to every listed object; targets without an OnSelect handler are skipped
    /// silently.
    /// </summary>
    void OnSelect(KeyCode key)
    {
        Notify("OnSelect", key);
    }
    #endregion

    #region Private Methods
    private void Notify(string functionName, object value)
    {
        foreach (var item in _ObjectsToBroadcast)
        {
            // Throws if an array entry is null.
            item.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion
}
