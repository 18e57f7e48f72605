/*
 * Holds one layout's per-player GUIs, heart drop GUI and bomb GUI, and shows the set that fits the
 * current match type. In heart drop display mode, the heart drop GUI is shown and every player GUI
 * is hidden. Otherwise, player GUIs are shown only for slots used by active controls, and the
 * heart drop GUI is hidden.
 */
using UnityEngine;
using System.Collections;

public class IngameGUILayout : MonoBehaviour
{
    [SerializeField]
    private PlayerGUI[] _PlayerGUIs;

    [SerializeField]
    private HeartDropGUILayout _HeartDropGUIs;

    [SerializeField]
    private BlastopusBombGUI _BlastopusGUI;

    [SerializeField]
    private GUILayoutType _LayoutType;

    public PlayerGUI[] PlayerGUIs
    {
        get { return _PlayerGUIs; }
    }

    public GUILayoutType LayoutType
    {
        get { return _LayoutType; }
    }

    public void Initialize()
    {
        for (int i = 0; i < _PlayerGUIs.Length; i++)
        {
            // This array position is what ShowStandardGUI compares with each control's
            // PlayerSlotIndex.
            _PlayerGUIs[i].SetIndex(i);
        }
    }

    public void ShowProperGUI()
    {
        if (MatchTypeController.CurrentMatchType.IngameGUIDisplayType == PlayerGUIDisplayType.HeartDrop)
        {
            SetHeartDropGUIState(true);
            HideAllStandardGUI();

            return;
        }

        ShowStandardGUI();
        SetHeartDropGUIState(false);
    }

    private void HideAllStandardGUI()
    {
        foreach(PlayerGUI playerGui in _PlayerGUIs)
        {
            playerGui.Hide();
        }
    }

    private void ShowStandardGUI()
    {
        // The bomb GUI is active only in BombAttack matches.
        _BlastopusGUI.SetActiveState(MatchTypeController.IsCurrentMatchType(MatchType.BombAttack));

        for (int i = 0; i < _PlayerGUIs.Length; i++)
        {
            var shouldShow = false;

            // A GUI is shown when any truncated active control sits in its slot. For example,
            // controls in slots 0 and 2 with four GUIs show GUIs 0 and 2 and hide 1 and 3.
            foreach (IPlayerControl control in PlayerControlManager.GetWiiUTruncatedPlayerControls(PlayerControlManager.ActivePlayerControls))
            {
                if (i == control.PlayerSlotIndex)
                {
                    shouldShow = true;
                    break;
                }
            }

            if (shouldShow)
            {
                _PlayerGUIs[i].Show();
            }
            else
            {
                _PlayerGUIs[i].Hide();
            }
        }
    }

    private void SetHeartDropGUIState(bool isActive)
    {
        // The heart drop GUI is optional in a layout. A missing one is skipped here and in
        // UpdateHeartDropModeRounds.
        if (_HeartDropGUIs == null)
        {
            return;
        }

        if (isActive)
        {
            _HeartDropGUIs.Show();
        }
        else
        {
            _HeartDropGUIs.Hide();
        }
    }

    public void Show()
    {
        // Activates the object before choosing which GUIs to show.
        SetVisualState(true);
        ShowProperGUI();
    }

    public void Reset()
    {
        foreach(PlayerGUI pgui in _PlayerGUIs)
        {
            pgui.HideTween();
        }

        _BlastopusGUI.SetActiveState(false);
    }

    public void UpdateRoundWins()
    {
        UpdatePlayerGuiRounds();
        UpdateHeartDropModeRounds();
    }

    private void UpdatePlayerGuiRounds()
    {
        foreach(PlayerGUI gui in _PlayerGUIs)
        {
            gui.UpdateRounds();
        }
    }

    private void UpdateHeartDropModeRounds()
    {
        if (_HeartDropGUIs == null)
        {
            return;
        }

        _HeartDropGUIs.UpdateRoundInformation();
    }

    private IEnumerator DelayFullHide()
    {
        foreach (PlayerGUI playerGUI in _PlayerGUIs)
        {
            playerGUI.FadeAndHide();
        }

        yield return new WaitForSeconds(0.5f);

        SetVisualState(false);
    }

    public void SetVisualState(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }
}
