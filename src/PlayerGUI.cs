using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one player's panel. It shows hearts or an "x N" lives counter, the score against the
/// target, round wins, and the player's tint.
/// </summary>
public class PlayerGUI : MonoBehaviour
{
    /// <summary>
    /// Displays all hearts or displays wins at the top corner of the ingame GUI.
    /// Depends on the current variables.
    /// </summary>

    [SerializeField]
    private PlayerRoundWins rounds = null;

    [SerializeField]
    private UISprite narwhalIcon = null;

    // references to score lable, max score label.
    [SerializeField]
    private UILabel _ScoreLabel = null;
    [SerializeField]
    private UILabel _MaxScoreLabel = null;
    // reference to lives label - displaying x4 lives.
    [SerializeField]
    private UILabel _LivesCountLabel = null;
    // reference to the status bar.
    [SerializeField]
    private UISprite _StatusBar = null;

    private List<HeartIcon> _Hearts = new List<HeartIcon>();

    private int _CurrentHealth = 0;
    private int _PossibleLives = 5; // because we need to have a reference to the original values of hearts.

    private Color _GUITint;
    private Color _StatusBarColor;

    private UIWidget _WidgetContainer;

    private TweenInGameGUI _TweenGUI;

    private Vector3 _OriginalScoreLabelScale = Vector3.zero;

    void Start()
    {
        _TweenGUI = GetComponent<TweenInGameGUI>();
        _WidgetContainer = GetComponent<UIWidget>();

        if( _ScoreLabel != null )
        {
            _OriginalScoreLabelScale = _ScoreLabel.transform.localScale;
        }

        FindHeartIcons();

        // The sort compares GameObject names as text, so "Heart10" would come before "Heart2". The
        // heart index is the order they fill and empty in.
        _Hearts.Sort( ( a, b ) =>
            {
                return a.name.CompareTo( b.name );
            } );

        Reset();
    }

    /// <summary>
    /// Register to the player bound events for gui updating
    /// </summary>
    public void RegisterEvents( Player player )
    {
        // The panel is reset to full lives before subscribing, so the first damage event counts
        // down from MatchOptions.GameLives.
        InitiateGUI( MatchOptions.GameLives );

        player.PlayerDefeatedEvent += PlayerDefeated;
        player.ScoreChangedEvent += ScoreChanged;
        player.RemoveLifePointEvent += RemoveLifePoint;
        player.ColorChangedEvent += SetColor;
    }

    /// <summary>
    /// Called when the player is defeated
    /// </summary>
    private void PlayerDefeated( Player player )
    {
        Reset();
        Hide();
    }

    private void FindHeartIcons()
    {
        if( _Hearts.Count == 0 )
        {
            // The list is filled only once, including inactive hearts. Whichever of Start,
            // ShowHearts or SetGUIColors runs first collects them, and Start then sorts them.
            _Hearts.AddRange( GetComponentsInChildren<HeartIcon>( true ) );
        }
    }

    public void SetIndex( int index )
    {
        if( rounds != null )
        {
            rounds.SetIndex( index );
        }
    }

    public void RemoveLifePoint( int damage )
    {
        int previousHealth = _CurrentHealth;
        _CurrentHealth -= damage;
        // Above 5 the panel shows one heart and a counter; at 5 or fewer it shows one heart per
        // point. For example, with 7 health and damage 2, health becomes 5. The panel switches to
        // five hearts and plays the enter animation because the previous value, 7, was above 5.
        if( _CurrentHealth > 5 )
        {
            _LivesCountLabel.text = "x " + _CurrentHealth.ToString();
        }
        else
        {
            if( _LivesCountLabel != null )
            {
                _LivesCountLabel.gameObject.SetActive( false );
            }

            for( int index = 0; index < _Hearts.Count; index++ )
            {
                if( index < _CurrentHealth )
                {
                    _Hearts[index].Show();
                }
                else
                {
                    _Hearts[index].Hide( false );
                }
            }

            // Only play the enter animation when switching from the lives counter to hearts
            if( previousHealth > 5 )
            {
                StartCoroutine( AnimateHearts() );
            }
        }
    }

    /// <summary>
    /// Plays the enter animations on all the hearts
    /// </summary>
    private IEnumerator AnimateHearts()
    {
        // Waiting to the end of frame lets the Show/Hide calls above take effect before the enter
        // animation starts.
        yield return new WaitForEndOfFrame();

        foreach( HeartIcon heart in _Hearts )
        {
            heart.AnimateIn();
        }
    }

    public void Reset()
    {
        if( _Hearts != null )
        {
            if( MatchTypeController.CurrentMatchType != null )
            {
                // Score-type matches hide the hearts. If no match type is set, the hearts are left
                // as they are.
                if( MatchTypeController.CurrentMatchType.IngameGUIDisplayType == PlayerGUIDisplayType.Score )
                {
                    HideHeartIcons();
                }
                else
                {
                    ShowHearts();
                }
            }
        }

        // reset the score label to 0
        ResetScoreLabel();

        // Re initialize health to set health back to 100%
        if( _Hearts != null )
        {
            _CurrentHealth = _PossibleLives;
        }
    }

    private void ResetScoreLabel()
    {
        // set the score label back to 0, so that we don'est show the previous score in the score text
        // when HUD comes back up agiain.
        if( _ScoreLabel != null )
        {
            SetScoreLabel( 0 );
        }

        // get the scale back to normal when reseting.
        if( _OriginalScoreLabelScale != Vector3.zero )
        {
            _ScoreLabel.transform.localScale = _OriginalScoreLabelScale;
        }
    }

    private void ShowHearts()
    {
        FindHeartIcons();

        // For more than 5 lives, only the first heart and the label are shown. For example, 8
        // lives gives one heart and "x 8".
        if( _PossibleLives > 5 )
        {
            _Hearts[0].Show();

            if( _LivesCountLabel != null )
            {
                _LivesCountLabel.gameObject.SetActive( true );
                _LivesCountLabel.text = "x " + _PossibleLives.ToString();
            }

            // hide all othre hearts
            for( int i = 1; i < _Hearts.Count; i++ )
            {
                _Hearts[ i ].gameObject.SetActive( false );
            }
        }
        else
        {
            if( _LivesCountLabel != null )
            {
                _LivesCountLabel.gameObject.SetActive( false );
            }

            for( int i = 0; i < _Hearts.Count; i++ )
            {
                if( i < _PossibleLives )
                {
                    _Hearts[ i ].Show();
                }
                else
                {
                    NGUITools.SetActive( _Hearts[ i ].gameObject, false );
                }
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive( true );

        // Alpha is restored to 1 because FadeAndHide leaves the container at 0.
        SetPlayerGUIDisplayType();

        SetWidgetAlpha( 1.0f );

        ShowRoundInfo();
        SetGUIColors();
        PlayStartTween();
    }

    private void PlayStartTween()
    {
        GetTweenGUI();

        if( _TweenGUI == null )
        {
            return;
        }

        _TweenGUI.Move();
    }

    private void GetTweenGUI()
    {
        if( _TweenGUI == null )
        {
            _TweenGUI = GetComponent<TweenInGameGUI>();
        }
    }

    private void ShowRoundInfo()
    {
        if( rounds != null )
        {
            rounds.TryShowRounds();
        }
    }

    private void SetGUIColors()
    {
        FindHeartIcons();

        for( int i = 0; i < _Hearts.Count; i++ )
        {
            HeartIcon heart = _Hearts[i];

            heart.SetColor( _GUITint );
        }

        if( rounds != null && !SingletonBase<PlayerOptions>.Instance.IsInChallengeMode )
        {
            rounds.SetColor( _GUITint );
        }

        SetWidgetColorTint( narwhalIcon, _GUITint );
        SetWidgetColorTint( _LivesCountLabel, _GUITint );
        SetWidgetColorTint( _ScoreLabel, _GUITint );
        SetWidgetColorTint( _MaxScoreLabel, _GUITint );
        SetWidgetColorTint( _StatusBar, _StatusBarColor );
    }

    private void SetWidgetColorTint( UIWidget widget, Color tint )
    {
        if( widget != null )
        {
            widget.color = tint;
        }
    }

    public void SetColor( PlayerColors colorToSet )
    {
        _GUITint = colorToSet.bodyColor;
        _StatusBarColor = colorToSet.statusBarColor;

        SetGUIColors();
    }

    public void InitiateGUI( int possibleLive )
    {
        _PossibleLives = possibleLive;
        Reset();
    }

    public void Hide()
    {
        NGUITools.SetActive( gameObject, false );
        HideTween();
    }

    public void HideTween()
    {
        GetTweenGUI();

        if( _TweenGUI == null )
        {
            return;
        }

        // The tween is put back at its starting position so the next Show's Move plays from there.
        _TweenGUI.SetStartingPosition();
    }

    public void UpdateRounds()
    {
        rounds.Show();
    }

    public void FadeAndHide()
    {
        // The fade goes from 1 to 0 over 0.45 s. iTween calls FadeWidgetUpdate by name, so
        // renaming that method silently stops the fade.
        iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0f, "time", 0.450f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "FadeWidgetUpdate" ) );
    }

    private void FadeWidgetUpdate( float alphaValue )
    {
        SetWidgetAlpha( alphaValue );
    }

    private void SetWidgetAlpha( float alphaValue )
    {
        if( _WidgetContainer == null )
        {
            return;
        }

        _WidgetContainer.alpha = alphaValue;
    }

    public void HideHeartIcons()
    {
        foreach( HeartIcon heart in _Hearts )
        {
            heart.gameObject.SetActive( false );
        }
    }

    public void ScoreChanged( int score )
    {
        SetScoreLabel( score );

        // Do not animate if the score is 0
        if( score > 0 )
        {
            AnimateScoreLabel( score );
        }
    }

    private void SetScoreLabel( int score )
    {
        _ScoreLabel.text = score.ToString();
        // For example, score 3 with ScoreToWin 10 shows "3" and "/10".
        _MaxScoreLabel.text = "/" + MatchOptions.ScoreToWin.ToString();
    }

    private void AnimateScoreLabel( int score )
    {
        // don't animate while the gui is inactive.
        if( gameObject.activeSelf )
        {
            StartCoroutine( WaitToAnimateScoreLabel( score ) );
        }
    }

    private IEnumerator WaitToAnimateScoreLabel( int score )
    {
        // stop if we are playing this animation already.
        iTween.StopByName( _ScoreLabel.gameObject, "ScoreLabelPunchScale" );
        // set the scale back ot normal PRIOR TO scale the score label size.
        _ScoreLabel.transform.localScale = _OriginalScoreLabelScale;
        
        // You have to wait before the iTween can be played again because the stop is executed at the end of frame.
        yield return new WaitForEndOfFrame();

        // Play the gui animation for the new score
        if( score >= 0 )
        {
            iTween.PunchScale( _ScoreLabel.gameObject, iTween.Hash(
            "amount", _ScoreLabel.transform.localScale * 1.3f,
            "time", 0.55f,
            "name", "ScoreLabelPunchScale",
            // Make sure iTween is still playing when time scale is 0.
            // This is needed so we don't leave the score's animation condition unknown
            "ignoretimescale", true
        ) );
        }
    }

    /// <summary>
    /// Enables or disables ingame gui elements depending on the display type
    /// enum in the current match type.
    /// </summary>
    public void SetPlayerGUIDisplayType()
    {
        if( MatchTypeController.CurrentMatchType != null )
        {
            SetPlayerGUIDisplayType( MatchTypeController.CurrentMatchType.IngameGUIDisplayType );
        }
    }

    public void SetPlayerGUIDisplayType( PlayerGUIDisplayType displayType )
    {
        if( displayType == PlayerGUIDisplayType.None )
        {
            if( _ScoreLabel != null && _MaxScoreLabel != null )
            {
                _ScoreLabel.gameObject.SetActive( false );
                _MaxScoreLabel.gameObject.SetActive( false );
            }
        }
        else if( displayType == PlayerGUIDisplayType.Score )
        {
            if( _ScoreLabel != null && _MaxScoreLabel != null )
            {
                _ScoreLabel.gameObject.SetActive( true );
                _MaxScoreLabel.gameObject.SetActive( true );
            }

            if( _LivesCountLabel != null )
            {
                // Score mode shows no lives counter.
                _LivesCountLabel.gameObject.SetActive( false );
            }
        }
    }
}
