/*
 * Shows the current screen size in the same "W x H" form as TargetResolution and opens the
 * resolution submenu when triggered.
 */
using UnityEngine;

public class ResolutionPopup : MonoBehaviour 
{
    #region Fields
    [SerializeField]
    private ResolutionMenu _ResolutionMenu;

    [SerializeField]
    private UILabel _ResolutionLabel;
    #endregion

    #region Public Methods
    private void Awake()
    {
        _ResolutionLabel.text = string.Format("{0} x {1}", Screen.width, Screen.height);
    }

    void OnItemTriggered()
    {
        _ResolutionMenu.Show();
    }
    #endregion  
}
