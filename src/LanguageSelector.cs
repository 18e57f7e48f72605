/*
 * Selects the interface language, setting the localization language and GameOptions together and
 * labelling the choice with its localized name. Kiosk builds offer only English and French; other
 * builds list every InterfaceLanguage value.
 */
using System;

public class LanguageSelector : HorizontalEnumSelector 
{
    #region Public Methods
    public void Initialize()
    {
        if (DemoManager.GameVersionType != VersionType.Kiosk)
        {
            PopulateList<InterfaceLanguage>(GameOptions.Language);
        }
        else
        {
            Enum[] languagesToShow = new Enum[] { InterfaceLanguage.English, InterfaceLanguage.French };
            AddItemsToList(languagesToShow, GameOptions.Language);
        }
    }

    protected override void SelectedItemChanged(Enum selectedItem)
    {
        Localization.language = selectedItem.ToString();
        GameOptions.Language = (InterfaceLanguage)selectedItem;

        string currentPrefix = "Option_Language_";
        string textValue = Localization.Get(currentPrefix + selectedItem.ToString());
        
        // A result that still holds the key prefix is treated as a missing translation, so the
        // bare enum name is shown instead.
        if (textValue.Contains(currentPrefix))
        {
            textValue = selectedItem.ToString();
        }

        SetLabelText(textValue);
    }
    #endregion
}
