using UnityEngine;

/// <summary>
/// Row in the leaderboard list, filled from one HighScoreData entry by the menu generator.
/// </summary>
public class LeaderboardMenuItem : MonoBehaviour
{
    /* Member responsible for holding reference to the ranking label object */
    [SerializeField]
    private UILabel _Ranking;

    /* Member responsible for holding reference to the name label object */
    [SerializeField]
    private UILabel _Name;

    /* Member responsible for holding reference to the time label object */
    [SerializeField]
    private UILabel _TimeLabel;

    /* Member responsible for holding the user ID */
    private ulong _UserID;

    /* Member responsible for holding the nick name of user */
    private string _NickName;

    /* Member responsible for holding highlight color on highlight */
    [SerializeField]
    private Color _HighlightColor = Color.white;

    #region Properties

    public ulong UserID
    {
        get { return _UserID; }
    }

    public string NickName
    {
        get { return _NickName; }
    }

    #endregion

    #region Public Methods
    public void SetAsHighlighted(){
        this._Name.color = this._HighlightColor;
        this._TimeLabel.color = this._HighlightColor;
        this._Ranking.color = this._HighlightColor;
    }
    /* Method responsible for setting leaderboard info */
    public void SetLeaderboardInfo(HighScoreData highScoreData)
    {
        SetRanking(highScoreData.Ranking.ToString());
        SetTimeLabel(highScoreData.LevelTime);
        // An empty nickname falls back to a name looked up from the user ID; in that case
        // _NickName keeps whatever it held before.
        if (highScoreData.Nickname != string.Empty)
        {
            _NickName = highScoreData.Nickname;
            SetName(highScoreData.Nickname);
        }
        else{
            SetName(highScoreData.UserID);
        }
        // UserID is set last, after the labels, so it always reflects the latest entry even when
        // the nickname was empty.
        _UserID = highScoreData.UserID;
    }

    #endregion

    #region Private Helpers

    /* Set ranking for ui label*/
    private void SetRanking(string rankingText)
    {
        if (_Ranking == null)
            return;
        _Ranking.text = rankingText;
    }

    /* Set name for UIlabel*/
    private void SetName(ulong userID)
    {
        // Each label setter skips an unassigned label, so a prefab may omit any of them.
        if (_Name == null)
            return;
        _Name.text = StarwhalUser.GetUsername(userID);
    }

    private void SetName(string userName)
    {
        if (_Name == null)
            return;
        _Name.text = userName;
    }

    /* Set time label for UIlabel*/
    private void SetTimeLabel(float? time)
    {
        string formattedTime;
        // A missing time shows as a formatted zero rather than leaving the old label text.
        if (time != null)
        {
            formattedTime = StringFormatter.FormatGameTime((float)time);
        }
        else
        {
            formattedTime = StringFormatter.FormatGameTime(0f);
        }
        SetTimeLabel(formattedTime);
    }

    /* Set time label for UIlabel*/
    private void SetTimeLabel(string formattedTime)
    {
        if (_TimeLabel == null)
            return;
        _TimeLabel.text = formattedTime;
    }

    #endregion
}
