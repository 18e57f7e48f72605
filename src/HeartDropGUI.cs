/*
 * Displays one player's score for heart drop mode. Show resets the score to zero and writes the
 * max label as "/max". ScoreChanged adds points, updates the label and plays a punch-scale effect.
 * Round display and the player index are forwarded to a PlayerRoundWins.
 */
using UnityEngine;

public class HeartDropGUI : MonoBehaviour 
{
    [SerializeField]
    private PlayerRoundWins _Rounds;

    [SerializeField]
    private UILabel _ScoreLabel;

    [SerializeField]
    private UILabel _MaxScoreLabel;

    private int _CurrentScore = 0;
    private Vector3 _OriginalScoreLabelScale;

    /// <summary>
    /// Used to initialize the original scale assuming in editor that the local scale of the gameobject has not been changed yet
    /// </summary>
    private void Start()
    {
        if(_ScoreLabel != null)
        {
            _OriginalScoreLabelScale = _ScoreLabel.transform.localScale;
        }
    }

    public void InitializeIndex(int playerIndex)
    {
        this._Rounds.SetIndex(playerIndex);
    }

    public void Show(int maxScore)
    {
        SetScoreLabel(0);
        _CurrentScore = 0;
        _Rounds.TryShowRounds();
        SetMaxScoreLabel(maxScore);
    }

    private void SetMaxScoreLabel(int maxScore)
    {
        _MaxScoreLabel.text = string.Format("/{0}", maxScore);
    }

    public void Hide()
    {
        _Rounds.Hide();
    }

    public void UpdateRoundInformation()
    {
        _Rounds.Show();
    }

    public void ScoreChanged(int points)
    {
        // The running total can go below zero; for example, 2 followed by -3 gives -1.
        _CurrentScore += points;

        SetScoreLabel(_CurrentScore);
        AnimateScoreLabel(_CurrentScore);
    }

    private void SetScoreLabel(int score)
    {
        _ScoreLabel.text = score.ToString();
    }

    private void AnimateScoreLabel(int score)
    {
        // Coroutines cannot start on an inactive object, so the label still updates but without
        // animation.
        if (!gameObject.activeInHierarchy) return;

        StartCoroutine(WaitToAnimateScoreLabel(score));
    }
    private System.Collections.IEnumerator WaitToAnimateScoreLabel(int score)
    {
        // Stops any running punch and restores the original scale first, so repeated scoring does
        // not stack scale changes.
        iTween.StopByName(_ScoreLabel.gameObject, "ScoreLabelPunchScale");
        _ScoreLabel.transform.localScale = _OriginalScoreLabelScale;

        yield return new WaitForEndOfFrame();

        // A negative total skips the punch but keeps the restored scale. With an original scale of
        // (1,1,1), the punch amount is (1.3,1.3,1.3).
        if(score >= 0)
        {
            // Need to localscale the scale to prevent the scale getting a negative sign
            iTween.PunchScale(_ScoreLabel.gameObject, iTween.Hash("amount", _ScoreLabel.transform.localScale * 1.3f, 
                                                                    "time", 0.55f, 
                                                                    "name", "ScoreLabelPunchScale", 
                                                                    "ignoretimescale", true));
        }
    }
}
