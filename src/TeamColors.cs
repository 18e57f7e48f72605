using System;
using System.Collections.Generic;
using System.Linq;

//container class for PlayerColors - used in Player Select to determine which colors are available
[Serializable]
public class TeamColors
{
    #region Members
    public List<PlayerColors> _PlayerColors = new List<PlayerColors>();

    //redundant, but used in TeamPlayerSelectButton for a check
    public TeamColor _TeamColor;
    #endregion Members

    public bool GetNextPlayerColor(out PlayerColors targetColor)
    {
        targetColor = new PlayerColors();

        //we want to check existence in _PlayerColors but we do it by value because PlayerColors can change colors in game;
        //we don't want to be checking colors by value, though (until we allow full customization)
        IEnumerable<PlayerColors> playerSelectColors = PlayerColorContainer.GetPlayerSelectColors();

        foreach (PlayerColors p in _PlayerColors)
        {
            // The first colour not already in the player-select set is marked chosen and returned.
            if (!playerSelectColors.Contains(p))
            {
                p.HasBeenChosen = true;
                targetColor = p;
                return true;
            }
        }

        // On failure targetColor is a fresh PlayerColors, not null.
        return false;
    }

    public bool HasPossibleColors()
    {
        bool hasPossibleColors = false;

        foreach (PlayerColors p in _PlayerColors)
        {
            if (!p.HasBeenChosen)
            {
                hasPossibleColors = true;
                break;
            }
        }

        return hasPossibleColors;
    }

    public bool TryRemoveColor(PlayerColors playerColor)
    {
        foreach (PlayerColors p in _PlayerColors)
        {
            if (p == playerColor)
            {
                p.HasBeenChosen = false;
                return true;
            }
        }

        return false;
    }
}
