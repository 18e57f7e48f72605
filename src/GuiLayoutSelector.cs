/*
 * Lets the player pick the in-game GUI layout from the GUILayoutType values, storing each choice
 * in GameOptions and showing its localized name. Initialize fills the selector starting at the
 * stored layout. Once that has happened, each enable or localization event rebuilds the list so
 * the label follows the current language.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuiLayoutSelector : HorizontalEnumSelector
{
    #region Fields
    /// <summary>
    /// Every GUILayoutType value needs a key here, or the lookup in SelectedItemChanged throws.
    /// </summary>
    private Dictionary<GUILayoutType, string> _GUILayoutKeys = new Dictionary<GUILayoutType, string>()
    {
        {GUILayoutType.Bottom, "Option_GUILayout_Bottom"},
        {GUILayoutType.Corners, "Option_GUILayout_Corners"},
        {GUILayoutType.Top, "Option_GUILayout_Top"}
    };
    private bool _HasBeenInitialized;
    #endregion

    #region Public Methods
    public void Initialize()
    {
        PopulateList<GUILayoutType>(GameOptions.InGameGUILayout);
        _HasBeenInitialized = true;
    }
    #endregion
    
    #region Context-Based Event Methods
    void OnLocalize()
    {
        // Nothing is rebuilt until Initialize has been called once from outside.
        if (_HasBeenInitialized)
        {
            Initialize();
        }
    }
    #endregion

    #region Private Methods
    void OnEnable()
    {
        OnLocalize();
    }
    #endregion

    protected override void SelectedItemChanged(Enum selectedItem)
    {
        GameOptions.InGameGUILayout = (GUILayoutType)selectedItem;
        string textValue = Localization.Get(_GUILayoutKeys[GameOptions.InGameGUILayout]);
        SetLabelText(textValue);   
    }
}
