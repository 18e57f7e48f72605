/*
 * Builds a submenu of the screen resolutions Unity reports and lets the player pick one. Awake
 * generates one ResolutionMenuItem per resolution. Show saves the screen's selected item, selects
 * the first entry and turns off the options state changer. Choosing an entry or pressing back
 * calls Hide, which restores both and clears highlights.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionMenu : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private MenuGenerator _MenuGenerator;
    
    [SerializeField]
    private MenuItemLinker _MenuLinker;

    [SerializeField]
    private ScrollableList _ScrollableList;

    [SerializeField]
    private ScreenStateChanger _OptonsStateChanger;

    [SerializeField]
    private UILabel _CurrentResolutionLabel;

    private MenuItemBase _CurrentSelectedItem;
    /// <summary>
    /// The selection to restore on Hide; only Show sets it, so Hide relies on a prior Show.
    /// </summary>
    private MenuItemBase _PreviouslySelectedItem;
    
    private BaseMenuScreen _BaseScreen;

    private List<MenuItemBase> _ResolutionItems = new List<MenuItemBase>();
    private bool _IsShowing;
    #endregion

    #region Public Methods
    private void Awake()
    {
        _BaseScreen = NGUITools.FindInParents<BaseMenuScreen>(gameObject);
        PopulateList();
    }

    private void PopulateList()
    {
        List<TargetResolution> resolutionData = new List<TargetResolution>();

        // Only width and height are kept; the mode's refresh rate is dropped.
        foreach (var item in Screen.resolutions)
        {
            resolutionData.Add(new TargetResolution(item.width, item.height));
        }

        _MenuGenerator.Generate<TargetResolution>(resolutionData, ItemGenerated, MenuGenerated);
    }

    private void ItemGenerated(GameObject generatedItem, TargetResolution resolutionInfo)
    {
        var resolutionItem = generatedItem.GetComponent<ResolutionMenuItem>();
        resolutionItem.SetResolutionInfo(resolutionInfo, this);
        AddItemToContainer(generatedItem);
    }

    protected void AddItemToContainer(GameObject generatedItem)
    {
        var menuItemBase = generatedItem.GetComponent<MenuItemBase>();
        menuItemBase.SetScreen(_BaseScreen);

        _ResolutionItems.Add(menuItemBase);
    }

    private void MenuGenerated()
    {
        
    }
    
    public void Show()
    {
        _IsShowing = true;
        gameObject.SetActive(true);
        _PreviouslySelectedItem = _BaseScreen.SelectedMenuItem;
        // Selects null when the linker holds no items.
        _CurrentSelectedItem = _MenuLinker.GetFirstMenuItem();
        _BaseScreen.SelectedMenuItem = _CurrentSelectedItem;
        
        if (_ScrollableList != null)
        {
            _ScrollableList.Initialize();
        }

        // Stays false until Hide sets it back.
        _OptonsStateChanger.IsActive = false;
    }

    private void Hide()
    {
        _IsShowing = false;
        _BaseScreen.SelectedMenuItem = _PreviouslySelectedItem;
        _OptonsStateChanger.IsActive = true;
        ResetResolutionItems();
        gameObject.SetActive(false);
    }

    public void SetResolution(TargetResolution resolution)
    {
        // Hide runs after the change, so picking an entry closes the menu and returns selection to
        // the item that opened it.
        ResolutionChanger.ChangeResolution(resolution);
        _CurrentResolutionLabel.text = resolution.ToString();
        Hide();
    }
    #endregion

    #region Private Methods
    private void ResetResolutionItems()
    {
        foreach (var item in _ResolutionItems)
        {
            // Clears the highlight from every entry, so reopening starts with none lit.
            item.Unhighlight();
        }
    }
    #endregion

    private void Update()
    {
        // Back presses are ignored while hidden or while a platform overlay is up.
        if (!_IsShowing || PlatformOverlayController.IsOverlayOn)
        {
            return;
        }

        if (PlayerControlManager.CheckButtonPress((playerControl) => 
        {
            return playerControl.CheckBackButton();
        }, false))
        {
            Hide();
        }        
    }
}
