/*
 * Provides the shared behaviour of a match mode, which MatchTypeController looks up by its
 * serialized match type and ticks each frame until IsDone. It owns a primary and a secondary score
 * variable for the score screen, indexed from zero by player number minus one. OnLoadedMatch turns
 * off the level's gauntlet and capture zones, and OnBeginMatch clears scores and enables moving
 * pieces. SetToDone ends the match once, calling MatchTypeFinished and then the static
 * OnMatchTypeDone event. Subclasses override the virtual hooks and can reuse ScoreBasedRanking and
 * IsCompleteBasedOnScoreToWin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchTypeBase : MonoBehaviour
{
    public bool IsDone { get; set; }

    [SerializeField]
    private MatchType _VerusMatchType;

    [SerializeField]
    private ScoreScreenVariable _PrimaryScoreVariable;
    [SerializeField]
    private ScoreScreenVariable _SecondaryScoreVariable;

    [SerializeField]
    private string _IntroTextKey;
	[SerializeField]
	private string _SecondaryIntroTextKey;

    [SerializeField]
    private PlayerGUIDisplayType _GUIDisplayType = PlayerGUIDisplayType.Score;
    public PlayerGUIDisplayType IngameGUIDisplayType
    {
        get
        {
            return _GUIDisplayType;
        }
    }

    public MatchType VersusMatchType
    {
        get
        {
            return _VerusMatchType;
        }
    }

    public ScoreScreenVariable PrimaryScoreVariable
    {
        get
        {
            return _PrimaryScoreVariable;
        }
    }

    public ScoreScreenVariable SecondaryScoreVariable
    {
        get
        {
            return _SecondaryScoreVariable;
        }
    }

    /// <summary>
    /// Subclasses that override Awake must call base.Awake, or Initialize is never called on the
    /// score variables.
    /// </summary>
    protected virtual void Awake()
    {
		_PrimaryScoreVariable.Initialize();
		_SecondaryScoreVariable.Initialize();
    }

    public delegate void MatchTypeDoneHandler();
    /// <summary>
    /// Static, so one subscriber list is shared by every match type instance.
    /// </summary>
    public static event MatchTypeDoneHandler OnMatchTypeDone;

    public void SetToDone()
    {
        // Makes the call idempotent: MatchTypeFinished and the event run once, until OnBeginMatch
        // sets IsDone back to false.
        if (IsDone)
        {
            return;
        }

        IsDone = true;

        MatchTypeFinished();

        if (OnMatchTypeDone != null)
        {
            OnMatchTypeDone();
        }
    }

    /// <summary>
    /// This method is called exactly once after the match type is done
    /// </summary>
    protected virtual void MatchTypeFinished()
    {
    }

	public virtual void Suspend()
	{
	}
	
	public virtual void Resume()
	{

    }

	public virtual void MatchQuit()
	{
	
	}

	public virtual void Reset()
	{
	
	}

    public virtual void Tick()
    {
        // The base IsComplete always returns false, so a mode ends through Tick only if it
        // overrides IsComplete.
        if (IsComplete())
        {
            SetToDone();
        }
    }

    public virtual bool OnHeartSlowDown(Player other, Player heart)
    {
        return !IsDone;
    }

    public virtual bool OnHeartTargetHit(Player otherPlayer, Player currentPlayer)
    {
        // Heart hits are ignored when there is a single active player or the match is done;
        // overrides call this first and stop when it returns false.
        if (PlayerManager.ActivePlayers.Count == 1 || IsDone)
        {
            return false;
        }

        return true;
    }

    public string GetPrimaryScoreDisplayText()
    {
        return _PrimaryScoreVariable.GetDisplayText();
    }

    public string GetSecondaryScoreDisplayText()
    {
        return _SecondaryScoreVariable.GetDisplayText();
    }

	public string GetPrimaryDisplaySprite()
	{
		return _PrimaryScoreVariable.GetDisplaySprite();
	}

	public string GetSecondaryDisplaySprite()
	{
		return _SecondaryScoreVariable.GetDisplaySprite();
	}

    public List<string> GetPrimaryScoreScreenValues()
    {
        return GetScoreScreenValues(_PrimaryScoreVariable);
    }

    public List<string> GetSecondaryScoreScreenValues()
    {
        return GetScoreScreenValues(_SecondaryScoreVariable);
    }

    /// <summary>
    /// Keeps the order of GetValues, so list index i holds slot i.
    /// </summary>
    private List<string> GetScoreScreenValues(ScoreScreenVariable scoreScreenVariable)
    {
        List<string> values = new List<string>();

        int[] ints = scoreScreenVariable.GetValues();

        foreach (int i in ints)
        {
            values.Add(i.ToString());
        }

        return values;
    }

    protected void SetPrimaryScoreDisplayText(string displayText)
    {
        _PrimaryScoreVariable.SetTitle(displayText);
    }

    protected void SetSecondaryScoreDisplayText(string displayText)
    {
        _SecondaryScoreVariable.SetTitle(displayText);
    }

    public void IncrementPrimaryScoreVariable(int playerNumber, int amount = 1)
    {
        IncremementScoreVariable(_PrimaryScoreVariable, playerNumber, amount);
    }

    public void IncrementSecondaryScoreVariable(int playerNumber, int amount = 1)
    {
        IncremementScoreVariable(_SecondaryScoreVariable, playerNumber, amount);
    }

    private void IncremementScoreVariable(ScoreScreenVariable scoreVariable, int playerNumber, int amount = 1)
    {
        // Player numbers map to zero-based slots, e.g. player 3 updates slot 2.
        int playerIndex = playerNumber - 1;

        scoreVariable.IncrementPlayerValue(playerIndex, amount);
    }

    public void DecrementPrimaryScoreVariable(int playerNumber)
    {
        DecremementScoreVariable(_PrimaryScoreVariable, playerNumber);
    }

    private void DecremementScoreVariable(ScoreScreenVariable scoreVariable, int playerNumber)
    {
        int playerIndex = playerNumber - 1;

        scoreVariable.DecrementPlayerValue(playerIndex);
    }

    protected int[] GetPrimaryScoreValues()
    {
        return _PrimaryScoreVariable.GetValues();
    }

    protected int[] GetSecondaryScoreValues()
    {
        return _SecondaryScoreVariable.GetValues();
    }

    private void SetPrimaryScoreValue(int playerNumber, int value)
    {
        _PrimaryScoreVariable.SetPlayerValue(playerNumber - 1, value);
    }

    public virtual bool IsComplete()
    {
        return false;
    }

    public virtual Dictionary<int, int> ReportRanking()
    {
        return new Dictionary<int, int>();
    }

    public virtual bool OnGameTimerFinished(BaseStateManager stateManager)
    {
        return true;
    }

    public virtual void OnBeginMatch()
    {
        foreach (Player p in PlayerManager.ActivePlayers)
        {
            p.Score = 0;
        }
        // Player.Score and the score-screen variables are separate stores, so both are cleared.
        ResetScoreScreenVariables();

        IsDone = false;

        // Passing true also finds moving pieces on inactive objects.
        MovingPiece[] levelPieces = SingletonBase<LevelManager>.Instance.CurrentLevel.gameObject.GetComponentsInChildren<MovingPiece>(true);

        foreach (MovingPiece p in levelPieces)
        {
            p.enabled = true;
        }
    }

    private void ResetScoreScreenVariables()
    {
        _PrimaryScoreVariable.Clear();
        _SecondaryScoreVariable.Clear();
    }

    public string GetIntroText()
    {
        // Returns the serialized key itself, not a looked-up text.
        return _IntroTextKey;
    }
	
	public string GetSecondaryIntroText()
	{
		return _SecondaryIntroTextKey;
	}

    public virtual void OnLoadedMatch()
    {
        // Only the first gauntlet found is turned off, but every capture zone is.
        HeartThrobGauntlet gauntlet = SingletonBase<LevelManager>.Instance.CurrentLevel.gameObject.GetComponentInChildren<HeartThrobGauntlet>();

        if (gauntlet != null)
        {
            gauntlet.gameObject.SetActive(false);
        }

        KingOfTheHillCaptureZone[] captureZones = SingletonBase<LevelManager>.Instance.CurrentLevel.gameObject.GetComponentsInChildren<KingOfTheHillCaptureZone>();

        foreach (KingOfTheHillCaptureZone b in captureZones)
        {
            b.gameObject.SetActive(false);
        }
    }

    public virtual AIBehaviorType ChooseAIAction(AIPlayer inPlayer)
    {
        return inPlayer.ChooseRandomState();
    }

    public virtual void ChooseAITarget(AIPlayer inAIPlayer)
    {
        int begPlayerNumber = inAIPlayer.MyPlayer.PlayerNumber;
        int playerNumber = begPlayerNumber;
        // With fewer than two active players there is no one to target, so the AI's task is ended
        // at once.
        if (PlayerManager.ActivePlayers.Count < 2)
        {
            inAIPlayer.CompletedTask();
            return;
        }

        int loopCount = 0;

        while (playerNumber == begPlayerNumber)
        {
            int randomPlayer = UnityEngine.Random.Range(0, PlayerManager.ActivePlayers.Count);

            bool isInTeamMode = PlayerSettingsContainer.IsInTeamMode;
            

            // && binds tighter than ||, so a pick is accepted if it is another player outside team
            // mode, or a player on another team in team mode. Accepting a pick changes
            // playerNumber, which ends the loop.
            if (!isInTeamMode && PlayerManager.ActivePlayers[randomPlayer].PlayerNumber != begPlayerNumber
                || isInTeamMode && !PlayerSettingsContainer.AreSameTeam(PlayerManager.ActivePlayers[randomPlayer], inAIPlayer.MyPlayer))
            {
                playerNumber = PlayerManager.ActivePlayers[randomPlayer].PlayerNumber;

                if (PlayerManager.ActivePlayers[randomPlayer] != null)
                {
                    inAIPlayer.TargetObject = PlayerManager.ActivePlayers[randomPlayer].gameObject;
                }
            }

            loopCount++;

            // Gives up after 31 draws and leaves TargetObject as it was, e.g. in team mode when
            // every active player is a teammate.
            if (loopCount > 30)
            {
                return;
            }
        }
    }

	public virtual bool CanPlayerTakeHazardDamage()
	{
		return false;
	}

    public virtual void OnPlayerHitHazard(Player player)
    {
        if (PlayerSettingsContainer.IsInTeamMode)
        {
            // Each teammate loses one from Score and one from the primary score variable.
            foreach (Player p in PlayerSettingsContainer.GetTeamMates(player))
            {
                p.Score--;
                DecrementPrimaryScoreVariable(p.PlayerNumber);
            }
        }
        else
        {
            player.Score--;
            DecrementPrimaryScoreVariable(player.PlayerNumber);
        }
    }

    protected Dictionary<int, int> ScoreBasedRanking()
    {
        Dictionary<int, int> ranking = new Dictionary<int, int>();

        // Slots 0 to 3 start at 0, so a player number with no player stays at rank 0.
        for (int i = 0; i < 4; i++)
        {
            ranking.Add(i, 0);
        }

        int[] scores = GetPrimaryScoreValues();

        List<Player> players = PlayerManager.ActiveAndDefeatedPlayers;

        int rank = 1;
        List<int> countedScores = new List<int>();

        for (int i = 0; i < players.Count; i++)
        {
            rank = 1;
            Player player = players[i];
            int playerNumber = player.PlayerNumber;

            // Scores come from the primary score variable, not from Player.Score.
            int thisScore = scores[player.PlayerNumber - 1];

            countedScores.Clear();

            // Rank is one plus the number of other players with a higher score, so ties share a
            // rank. In team mode each distinct higher score counts once, so with scores 5, 5 and 3
            // the player on 3 ranks 2 instead of 3.
            foreach (Player p in players)
            {
                if (p == player)
                {
                    continue;
                }

                int otherScore = scores[p.PlayerNumber - 1];

                if (PlayerSettingsContainer.IsInTeamMode)
                {
                    if (!countedScores.Contains(otherScore))
                    {
                        countedScores.Add(otherScore);

                        if (otherScore > thisScore)
                        {
                            rank ++;
                        }
                    }
                }
                else if (otherScore > thisScore)
                {
                    rank++;
                }
            }

            ranking[playerNumber - 1] = rank;
        }

        return ranking;
    }

    protected bool IsCompleteBasedOnScoreToWin()
    {
		bool complete = false;

        // The loop does not stop at the first winner, so every active player's Score is copied
        // into the primary variable. E.g. with ScoreToWin 10 and scores 10 and 7, it returns true
        // and writes both scores.
        foreach (Player p in PlayerManager.ActivePlayers)
        {
            if (p.Score >= MatchOptions.ScoreToWin)
            {
				complete = true;
            }

            SetPrimaryScoreValue(p.PlayerNumber, p.Score);
        }
			
        return complete;
    }
}
