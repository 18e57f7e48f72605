/*
 * Drives a two-panel score display for a heart-drop match, one panel for the gamepad side and one
 * for the narwhal side. On Awake it finds the match in the scene, subscribes to its score
 * controller and gives the panels indices 0 and 1. Score events are then routed to the matching
 * panel, while Show and Hide toggle the whole layout.
 */
using UnityEngine;

public class HeartDropGUILayout : MonoBehaviour
{
    [SerializeField] private HeartDropGUI _GamePadUI = null;
    [SerializeField] private HeartDropGUI _NarwhalGUI = null;
    /// <summary>
    /// Set only when a MatchTypeHeartDrop is found during Awake; Show reads both max scores from
    /// it.
    /// </summary>
    private BaseScoreController _ScoreController;
    
    private void Awake()
    {
        InitializeEvents();
        InitializeIndices();
    }

    private void InitializeEvents()
    {
        MatchTypeHeartDrop matchTypeHeartDrop = FindObjectOfType<MatchTypeHeartDrop>();

        if (matchTypeHeartDrop != null)
        {
            _ScoreController = matchTypeHeartDrop.ScoreController;
            _ScoreController.ScoreChanged += ScoreController_ScoreChanged;
        }
        else
        {
            UnityEngine.Debug.LogWarning("No Score controller found");
        }
    }

    private void InitializeIndices()
    {
        // The gamepad panel takes index 0 and the narwhal panel index 1.
        _GamePadUI.InitializeIndex(0);
        _NarwhalGUI.InitializeIndex(1);
    }

    private void ScoreController_ScoreChanged(HeartDropPlayerPointType playerPointType, int points)
    {
        // Any point type other than Gamepad goes to the narwhal panel.
        if (playerPointType == HeartDropPlayerPointType.Gamepad)
        {
            GamepadScoreChanged(points);
        }
        else
        {
            NarwhalScoreChanged(points);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Each panel is shown with its own side's maximum score.
        _GamePadUI.Show(_ScoreController.GetMaxScore(HeartDropPlayerPointType.Gamepad));
        _NarwhalGUI.Show(_ScoreController.GetMaxScore(HeartDropPlayerPointType.Narwhal));
    }

    public void UpdateRoundInformation()
    {
        _GamePadUI.UpdateRoundInformation();
        _NarwhalGUI.UpdateRoundInformation();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void GamepadScoreChanged(int points)
    {
        _GamePadUI.ScoreChanged(points);
    }

    public void NarwhalScoreChanged(int points)
    {
        _NarwhalGUI.ScoreChanged(points);
    }
}
