using UnityEngine;

/// <summary>
/// Detects when user selects the item and opens the popup list
/// Popup list will close on selection
/// </summary>
public class PopupController : MonoBehaviour 
{
    #region Fields
    private UIPopupList _PopupList;
    private MenuItemChanger _MenuChanger;
    #endregion

    #region Public Methods
    void Awake()
    {
        _PopupList = GetComponentInChildren<UIPopupList>();
        _MenuChanger = NGUITools.FindInParents<MenuItemChanger>(gameObject);
    }
    
    void OnItemTriggered()
    {
        if (_PopupList == null)
        {
            return;
        }

        // Toggles the popup; while it is open, move input is blocked so up and down go to the
        // popup list.
        _PopupList.OnClick();
        _MenuChanger.DisableMoveSelection = _PopupList.isOpen;
    }

    void OnReset()
    {
        if (_PopupList == null)
        {
            return;
        }
        // Closes the popup on reset and lets navigation move again.
        _PopupList.Close();
        _MenuChanger.DisableMoveSelection = false;
    }
    #endregion
}
