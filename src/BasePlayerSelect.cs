using UnityEngine;

/// <summary>
/// Base of the lobby screens: the "all ready" widget follows CanStart whenever the joined controls
/// change.
/// </summary>
public class BasePlayerSelect : BaseScreen
{
    [SerializeField]
    private AllPlayersReadyObject _StartWidget;

    public virtual void ControllerConnectedChanged()
    {
        if (_StartWidget == null)
        {
            return;
        }

        if (CanStart())
        {
            _StartWidget.Show();
        }
        else
        {
            _StartWidget.Hide();
        }
    }

    /// <summary>
    /// A lobby needs at least one joined human.
    /// </summary>
    protected virtual bool CanStart()
    {
        return PlayerControlManager.PlayerCount > 0 && PlayerSettingsContainer.HasHumanPlayer();
    }
}
