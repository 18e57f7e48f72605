using UnityEngine;
using System.Linq;

/// <summary>
/// Carousel page listing the levels of one world that match the current platform and match type.
/// </summary>
public class LevelCarouselOptions : CarouselOptionsContainer
{
    /* Member containing reference to menu linker */
    [SerializeField]
    private MenuItemLinker _MenuLinker;

    /* Member containing reference to scrolling list */
    [SerializeField]
    private ScrollableList _ScrollableList;

    [SerializeField]
    protected MenuGenerator _MenuGenerator;

    #region MenuItemContainer implementation

    /// <summary>
    /// Old items are cleared before generating so repeated Show calls never stack duplicates; the
    /// list is initialized only after the new items exist.
    /// </summary>
    public override void Show()
    {
        /* Clear pervious items first */
        ClearPreviousItems();

        /* Generate levels */
        GenerateMenu();

        if (_ScrollableList != null)
        {
            _ScrollableList.Initialize();
        }

        /* Call base show */
        base.Show();
    }

    public override void Hide()
    {
        /* Cear previous items */
        ClearPreviousItems();

        /* call base hide */
        base.Hide();
    }

    #endregion

    #region Helpers

    /* Clear any items from previous menu creations */
    protected void ClearPreviousItems()
    {
        if (_MenuGenerator == null)
            return;
        _MenuGenerator.ClearPreviousItems();
    }

    /* Generate a list of levels */
    protected virtual void GenerateMenu()
    {
        var availableLevels =
            from possibleLevel
            in LevelManager.Instance.LevelInformation
            where ShouldIncludeLevel(possibleLevel)
            select possibleLevel;

        // The query is lazy, so the filter runs while the generator enumerates it, against the
        // match type and world current at that moment.
        _MenuGenerator.Generate<LevelMetaInformation>(availableLevels, OnItemGenerated, OnMenuGenerated);
    }

    /* Apply information to created item */
    private void OnItemGenerated(GameObject generatedItem, LevelMetaInformation levelInfo)
    {
        /* Set level info for level items */
        var levelMenuItem = generatedItem.GetComponent<LevelSelectMenuItem>();
        levelMenuItem.SetLevelInfo(levelInfo);

        // Without this the generated item is not tracked in the option list and cannot be
        // manipulated by the container.
        AddItemToOptionsContainer(generatedItem);
    }

    protected void AddItemToOptionsContainer(GameObject generatedItem)
    {
        /* Get base item so we can consider this a MenuItemContainer item */
        var baseItem = generatedItem.GetComponent<MenuItemBase>();

        /* Set the item screen */
        baseItem.SetScreen(this._BaseScreen);

        /* Add the item to the items list to keep track of the items to be manipulated and considered */
        this._OptionItems.Add(baseItem);
    }

    /* Do anything that needs to happen to the UI after the menu is generated */
    protected void OnMenuGenerated()
    {
        // Runs after the generator has linked items, so the linker can return the first item of
        // the new list.
        this._CurrentSelectedItem = _MenuLinker.GetFirstMenuItem();
    }

    /* Conditional statement that should the level or not */
    private bool ShouldIncludeLevel(LevelMetaInformation level)
    {
        // The match type test needs every flag of the current type present in the level's flags;
        // extra flags in the level are allowed.
        if (level.IsIncludedInPlatform() &&
            (level.MatchType & MatchOptions.CurrentMatchType) == MatchOptions.CurrentMatchType &&
            IsLevelPartOfCurrentWorld(level))
        {
            return true;
        }
        
        return false;
    }

    /* Returns weather or not the level passed is a part of the current world */
    private bool IsLevelPartOfCurrentWorld(LevelMetaInformation level)
    {
        /* strings and enums to one digit... ridiculous */
        int currentWorldNumber = ((LevelSelectWorldObject)_ParentIcon).worldNumber - 1; //world number is one based and enum is zero based
        // Both sides are shifted to zero based; for world 2, currentWorldNumber is 1 and a level
        // matches when WorldCategory is 2.
        return level.WorldCategory - 1 == currentWorldNumber;
    }

    #endregion

    public override void Reset()
    {
        ClearPreviousItems();

        base.Reset();
    }
    #region on lifetime events

    /// <summary>
    /// Clearing on disable keeps destroyed-screen leftovers out of the next Show.
    /// </summary>
    private void OnDisable()
    {
        ClearPreviousItems();
    }

    #endregion
}
