/*
 * Stores the context args, opens the dialog, fills the title and text from localization keys, and
 * highlights the default item. Subclasses set the event type on these args before hiding.
 */
using UnityEngine;

public class ModalDialog : BaseOverlayScreen
{
    [SerializeField]
    private UILabel _Title;

    [SerializeField]
    private UILabel _ConfirmationText;

    protected DialogEventArgs _ContextArgs;

    public virtual void Show(DialogEventArgs contextArgs, string titleKey, string descriptionKey)
    {
        _ContextArgs = contextArgs;

        Show();
        SetText(titleKey, descriptionKey);
        SetSelectedMenuItem(_DefaultItem);
    }

    private void SetText(string titleKey, string descriptionKey)
    {
        // A null key or a missing label leaves that label's text unchanged.
        if (_Title != null && titleKey != null)
        {
            _Title.text = Localization.Get(titleKey);
        }

        if (_ConfirmationText != null && descriptionKey != null)
        {
            var localizedText = Localization.Get(descriptionKey);
            _ConfirmationText.text = GetPSNReplaceString(localizedText);
        }
    }

    /// <summary>
    /// On PS4, "PSN" is wrapped in quotes. On PS3, it becomes the full network name with
    /// superscript TM markup. Other platforms keep the text as it is.
    /// </summary>
    private string GetPSNReplaceString(string localizedText)
    {
        var currentPlatform = PlatformController.GetCurrentPlatform();
        if (currentPlatform == CustomRuntimePlatforms.PS4)
        {
            return localizedText.Replace("PSN", "\"PSN\"");
        }

        if(currentPlatform == CustomRuntimePlatforms.PS3)
        {
            return localizedText.Replace("PSN", "PlayStation[sup]TM[/sup]Network");
        }

        return localizedText;
    }
}
