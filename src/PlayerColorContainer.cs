/*
 * Hands out player colours and team colours for the player-select screen by stepping left or right
 * through linked copies of the serialized lists and skipping entries that are already in use.
 * SelectNextColor and the team methods all go through the generic GetNextNode walker, and they ask
 * the player-select screen which colours or team slots other players hold. Awake sets the static
 * instance and the linked lists, so every static member depends on an Awake having run first.
 * ColorChanged and TeamColorChanged are raised by SelectNextColor, ReleaseColor and the
 * team-change methods so listeners can refresh.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerColorContainer : MonoBehaviour {
    /// <summary>
    /// The direction says which way the selection moved; ReleaseColor passes None because a release
    /// has no direction.
    /// </summary>
    public delegate void ItemChangedDelegate(PlayerSettingsItemDirection direction);
    public static event ItemChangedDelegate ColorChanged;
    public static event ItemChangedDelegate TeamColorChanged;

    /// <summary>
    /// Source of the colours and teams that the slots on the select screen currently show, which
    /// the availability checks below rely on.
    /// </summary>
    [SerializeField]
    PlayerSelect _PlayerSelectScreen;
    [SerializeField]
    List<PlayerColors> _PlayerColors = new List<PlayerColors>();
    [SerializeField]
    List<TeamColors> _TeamColors = new List<TeamColors>();

    /// <summary>
    /// Linked copies of the serialized lists, so a lookup can hold a node and step from it with
    /// NextOrFirst or PreviousOrLast.
    /// </summary>
    static LinkedList<PlayerColors> _PlayerColorsList;
    static LinkedList<TeamColors> _TeamColorsList;

    public static System.Collections.ObjectModel.ReadOnlyCollection<PlayerColors> PossiblePlayerColors {
        // Returns the serialized list rather than the linked copy, and reading it before any Awake
        // fails on the null instance.
        get { return instance._PlayerColors.AsReadOnly(); }
    }

    private static PlayerColorContainer instance;

    void Awake() {
        // Only the first instance to wake becomes the shared instance, but every Awake rebuilds
        // the static lists.
        if (instance == null) {
            instance = this;
        }
        // PlayerColors is a class, so the nodes share the same objects as _PlayerColors and a
        // HasBeenChosen change made through either one shows in both.
        _PlayerColorsList = new LinkedList<PlayerColors>(_PlayerColors);
        _TeamColorsList = new LinkedList<TeamColors>(_TeamColors);
    }

    public static PlayerColors SelectNextColor(PlayerSettingsItemDirection direction, PlayerColors previousColor) {
        LinkedListNode<PlayerColors> previousColorNode;
        PlayerColors nextColor;

        bool setToDefaultColor = false;
        // A null previous colour means the slot has no colour yet, so the first list entry is used
        // as the starting point.
        if (previousColor == null) {
            //Find the next color
            previousColorNode = _PlayerColorsList.First;
            nextColor = previousColorNode.Value;
            setToDefaultColor = true;

            //If there is NOT a player setting up a color, this could be a reset back to default. 
            if (!GetPlayerSelectColors().Any(selectColors => selectColors == previousColorNode.Value)) {
                previousColorNode.Value.HasBeenChosen = true;
                return nextColor;
            }
        }
        else {
            // Find uses default equality, which for this class is reference identity; a colour
            // that is not in the list gives null, and GetNextPossibleColor then returns a fresh
            // white PlayerColors. Example: with list A, B, C, previous B, another slot on C and
            // direction Right, the walk skips C, wraps to A, returns A and releases B.
            previousColorNode = _PlayerColorsList.Find(previousColor);
        }

        nextColor = GetNextPossibleColor(direction, previousColorNode, setToDefaultColor);
        if (ColorChanged != null) {
            ColorChanged(direction);
        }

        return nextColor;
    }

    /// <summary>
    /// Any direction other than Left or Right leaves the fresh white PlayerColors as the result,
    /// but the previous colour is still released.
    /// </summary>
    private static PlayerColors GetNextPossibleColor(PlayerSettingsItemDirection direction, LinkedListNode<PlayerColors> previousColorNode, bool setToDefaultColor) {
        PlayerColors nextColor = new PlayerColors();

        if (previousColorNode != null) {
            switch (direction) {
                case PlayerSettingsItemDirection.Left:
                    LinkedListNode<PlayerColors> targetColorNode = GetNextNode(previousColorNode, node => node.PreviousOrLast(), node => DoesPlayerSelectHaveColor(node.Value));
                    nextColor = ChooseColor(targetColorNode);
                    break;
                case PlayerSettingsItemDirection.Right:
                    targetColorNode = GetNextNode(previousColorNode, node => node.NextOrFirst(), node => DoesPlayerSelectHaveColor(node.Value));
                    nextColor = ChooseColor(targetColorNode);
                    break;
            }

            //Only release the previous node, if the previous node wasn't the default color. 
            if (!setToDefaultColor) {
                ReleaseColor(previousColorNode.Value);
            }
        }

        return nextColor;
    }

    private static PlayerColors ChooseColor(LinkedListNode<PlayerColors> targetColorNode) {
        return targetColorNode.Value;
    }

    private static bool DoesPlayerSelectHaveColor(PlayerColors targetColor) {
        //If we're using the challenege mode, we don't need to check other player colors, since they are all Challenge Mode.
        if (PlayerOptions.Instance.IsInChallengeMode) {
            return false;
        }

        return instance._PlayerSelectScreen.GetCurrentPlayerColors().Any(color => color == targetColor);
    }

    public static IEnumerable<PlayerColors> GetPlayerSelectColors() {
        return instance._PlayerSelectScreen.GetCurrentPlayerColors();
    }

    public static void ReleaseColor(PlayerColors color) {
        // A colour that is not in the list skips the flag reset, but ColorChanged is still raised.
        var colorNode = _PlayerColorsList.Find(color);
        if (colorNode != null) {
            colorNode.Value.HasBeenChosen = false;
        }

        if (ColorChanged != null) {
            ColorChanged(PlayerSettingsItemDirection.None);
        }
    }

    /// <summary>
    /// Clears every flag without raising ColorChanged.
    /// </summary>
    public static void ReleaseAllColors() {
        foreach (PlayerColors color in _PlayerColorsList) {
            color.HasBeenChosen = false;
        }
    }

    public static bool IsOnlySlotWithColor(PlayerReadyUp currentReadyUp, PlayerColors currentColor) {
        // Challenge mode always counts as the only holder; otherwise the result is true when no
        // other ready-up slot has the same colour object in its settings.
        if (PlayerOptions.Instance.IsInChallengeMode) {
            return true;
        }

        var otherPlayerReadyUps = instance._PlayerSelectScreen.SelectItems.Where(readyUp => readyUp != currentReadyUp);
        return !otherPlayerReadyUps.Any(readyup => readyup.Settings._Color == currentColor);
    }

    /// <summary>
    /// previousTeam is changed only when the walk lands on a different team, and only then is a
    /// colour asked of that team; otherwise the result is false with a fresh white colour.
    /// TeamColorChanged is raised either way.
    /// </summary>
    public static bool ChangeTeamColor(ref TeamColor previousTeam, PlayerSettingsItemDirection direction, out PlayerColors targetColor) {
        TeamColor nextTeam = GetNextTeamColor(previousTeam, direction);

        bool didColorChange = false;
        targetColor = new PlayerColors();

        //Teams have moved without specifying a specific color (no one should be this far when the application gets here)
        if (nextTeam != previousTeam) {
            previousTeam = nextTeam;
            didColorChange = GetTeamColor(previousTeam, out targetColor);
        }

        if (TeamColorChanged != null)
            TeamColorChanged(direction);

        return didColorChange;
    }

    /// <summary>
    /// Maps the enum to its node by finding the first serialized entry with that team and then its
    /// node in the linked copy; null when no entry matches.
    /// </summary>
    private static LinkedListNode<TeamColors> GetTeamColorsNode(TeamColor color) {
        foreach (TeamColors teams in instance._TeamColors) {
            if (teams._TeamColor == color) {
                return _TeamColorsList.Find(teams);
            }
        }

        return null;
    }

    static TeamColor GetNextTeamColor(TeamColor previousTeam, PlayerSettingsItemDirection direction) {
        TeamColor nextTeam = previousTeam;
        LinkedListNode<TeamColors> previousTeamNode = GetTeamColorsNode(previousTeam);

        // An unknown team or a direction of None returns the team that was passed in.
        if (previousTeamNode != null) {
            switch (direction) {
                case PlayerSettingsItemDirection.Left:
                    LinkedListNode<TeamColors> targetTeamNode = GetNextNode(previousTeamNode, node => node.PreviousOrLast(), node => !DoesTeamHaveSlotsAvailable(node.Value._TeamColor));
                    nextTeam = targetTeamNode.Value._TeamColor;
                    break;
                case PlayerSettingsItemDirection.Right:
                    targetTeamNode = GetNextNode(previousTeamNode, node => node.NextOrFirst(), node => !DoesTeamHaveSlotsAvailable(node.Value._TeamColor));
                    nextTeam = targetTeamNode.Value._TeamColor;
                    break;
            }
        }

        return nextTeam;
    }

    private static bool DoesTeamHaveSlotsAvailable(TeamColor targetTeam) {
        // A team counts as full at three slots: two players showing red gives 2 < 3, which is
        // free, and a third makes it full.
        return instance._PlayerSelectScreen.GetCurrentTeamColors().Count(team => team == targetTeam) < 3;
    }

    /// <summary>
    /// Picks a colour from the first team in list order that has a free slot, not necessarily the
    /// team passed in, and sets teamColor to that team.
    /// </summary>
    public static bool TryGetTeamColor(ref TeamColor teamColor, out PlayerColors targetColor) {
        // Raised before any colour is picked, always with Right.
        if (TeamColorChanged != null)
            TeamColorChanged(PlayerSettingsItemDirection.Right);

        //If the team has the color teams available, use that color next
        foreach (TeamColors teamColors in instance._TeamColors) {
            if (DoesTeamHaveSlotsAvailable(teamColors._TeamColor)) {
                teamColor = teamColors._TeamColor;
                return teamColors.GetNextPlayerColor(out targetColor);
            }
        }

        //Does team already have full player count
        teamColor = GetNextTeamColor(teamColor, PlayerSettingsItemDirection.Right);
        return GetTeamColor(teamColor, out targetColor);
    }

    public static Color GetPrimaryTeamColor(TeamColor teamColor) {
        // Gives the body colour of the first palette of the first matching team, or white when no
        // team matches.
        foreach (TeamColors teamColors in instance._TeamColors) {
            if (teamColors._TeamColor == teamColor) {
                return teamColors._PlayerColors[0].bodyColor;
            }
        }

        return Color.white;
    }

    public static bool GetTeamColor(TeamColor teamColor, out PlayerColors targetColor) {
        foreach (TeamColors teamColors in instance._TeamColors) {
            if (teamColors._TeamColor == teamColor) {
                // The first matching team supplies its next colour and decides the result; no
                // match gives false with a fresh white colour.
                return teamColors.GetNextPlayerColor(out targetColor);
            }
        }

        //Nothing found, can't be here
        targetColor = new PlayerColors();
        return false;
    }

    public static void RemoveTeamColor(PlayerColors playerColor) {
        foreach (TeamColors teamColors in instance._TeamColors) {
            // Stops at the first team that reports it removed the colour; TeamColorChanged is
            // raised even when none did.
            if (teamColors.TryRemoveColor(playerColor)) {
                break;
            }
        }

        if (TeamColorChanged != null)
            TeamColorChanged(PlayerSettingsItemDirection.Right);
    }

    /// <summary>
    /// Steps once from previousNode, then keeps stepping while the predicate calls the node
    /// unavailable. The start node can come back: with ring A, B, C, starting at A and moving right
    /// with B and C held, the walk visits B, C, then A and returns A. After 101 extra steps it logs
    /// a warning and returns the current node, which may still be unavailable.
    /// </summary>
    static LinkedListNode<T> GetNextNode<T>(LinkedListNode<T> previousNode, Func<LinkedListNode<T>, LinkedListNode<T>> nodeAction, Func<LinkedListNode<T>, bool> isUnavailableAction) {
        LinkedListNode<T> targetNode = null;

        targetNode = nodeAction(previousNode);

        //Sanity node count just in case we manage to make a infinite loop
        int count = 0;
        while (isUnavailableAction(targetNode)) {
            targetNode = nodeAction(targetNode);
            count++;

            if (count > 100) {
                Debug.LogWarning("Stop color find loop!");
                break;
            }
        }

        return targetNode;
    }
}

[Serializable]
public class PlayerColors {
    /// <summary>
    /// One player's palette; the colours are serialized for editing in the inspector.
    /// </summary>
    public Color bodyColor = Color.white;
    public Color heartColor = Color.white;
    public Color altColor = Color.white;
    public Color highlightedFontColor = Color.white;
    public Color statusBarColor = Color.white;

    /// <summary>
    /// Private and without SerializeField, so Unity does not save this flag and it exists only at
    /// runtime.
    /// </summary>
    bool _HasBeenChosen;
    public bool HasBeenChosen {
        get { return _HasBeenChosen; }
        set { _HasBeenChosen = value; }
    }

    /// <summary>
    /// Sets the same white values as the initializers, and the white result doubles as the "nothing
    /// found" colour in the container.
    /// </summary>
    public PlayerColors() {
        bodyColor = Color.white;
        heartColor = Color.white;
        altColor = Color.white;
        highlightedFontColor = Color.white;
        statusBarColor = Color.white;
    }
}
