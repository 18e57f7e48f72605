using UnityEngine;

/// <summary>
/// Level entry in the carousel; highlighting it makes its level the current selection.
/// </summary>
public class LevelSelectMenuItem : MonoBehaviour
{
    /* Member containing reference to the sources level info */
    private LevelMetaInformation _LevelInfo;

    /* Member used to keep reference to the title label holding the levels title */
    private UILabel _TitleLabel;

    #region on lifetime events

    void Awake()
    {
        _TitleLabel = GetComponentInChildren<UILabel>();
    }

    #endregion

    #region Helpers

    /* Apply the given title to the title label */
    private void SetTitle(string levelTitle)
    {
        if (_TitleLabel == null)
            return;

        /* Remove the white spaces from the title for the localization key */
        var strippedTitle = StringFormatter.StripCharacters(levelTitle, ' ');
        // Spaces are stripped to form the key; a title "Big Sea" gives key "Level_VS_BigSea".
        var formedKey = "Level_VS_" + strippedTitle; 

        // The GameObject takes the unstripped title.
        this.name = levelTitle;

        /* Set the value of the item to the localized version */
        _TitleLabel.text = Localization.Get(formedKey);
    }

    #endregion

    /* Set an instance of the levels meta date to display in the menu */
    public void SetLevelInfo(LevelMetaInformation levelInfo)
    {
        _LevelInfo = levelInfo;
        DemoMenuItem demoMenuItem = GetComponent<DemoMenuItem>();
        // Requires a DemoMenuItem on the same object; the allowed versions decide whether
        // triggering it is accepted.
        demoMenuItem.AllowedGameVersions = _LevelInfo.AllowedGameVersions;
        SetTitle(_LevelInfo.Title);
    }

    /* Set cross screen vars on highlight*/
    void OnHighlight()
    {
        // Highlighting a specific level turns random selection off.
        RandomLevelSelector.IsUsingRandomLevelSelection = false;
        LevelSelect.CurrentLevel = _LevelInfo;
    }
}
