/*
 * Shows a leaderboard panel that fades in, asks the Leaderboard service for the high scores of the
 * current view and fills a MenuGenerator with one LeaderboardMenuItem per entry. Show starts the
 * fade and calls Refresh, which, when online, restarts the named StartMenuGeneration coroutine.
 * That coroutine clears old rows, registers GenerateMenu as the callback and requests data, and
 * GenerateMenu builds the rows. While IsShowing is set, Update reads left and right input and
 * cycles the view. Offline, rows are cleared and an offline graphic is shown.
 */
using UnityEngine;
using System.Collections;

public class LevelLeaderboardMenu : MonoBehaviour
{
    /* Member containing reference to menu linker */
    [SerializeField]
    private MenuItemLinker _MenuLinker;
    [SerializeField]
    protected MenuGenerator _MenuGenerator;

    [SerializeField]
    private GameObject loadingGraphic;

    [SerializeField]
    private GameObject offlineGraphic;

    [SerializeField]
    private LeaderboardNavigation _Navigation;

    private UIWidget _WidgetContainer;

    private bool _IsShowing;

    /// <summary>
    /// The same name is used for every StartCoroutine and StopCoroutine call, because Unity can
    /// stop a coroutine by name only when it was started by that name.
    /// </summary>
    private string _GenerateMenuCoroutineName = "StartMenuGeneration";

    #region Properties

    public bool IsShowing
    {
        get { return _IsShowing; }
        set { _IsShowing = value; }
    }

    #endregion

    #region on lifetime events

    void Awake()
    {
        // SetAlpha uses this widget without a null check, so a UIWidget must sit on the same
        // object.
        _WidgetContainer = GetComponent<UIWidget>();
    }

	#endregion

    IEnumerator DelayedRefresh()
    {
        yield return new WaitForSeconds(1f);
        Refresh();
	}

    public void Refresh()
    {    
        // Stopping before starting cancels a generation still in its 0.25 s wait, so repeated
        // Refresh calls leave at most one pending run from this path.
        if (StarwhalUser.IsOnline())
        {
            offlineGraphic.SetActive(false);
            /* Hide generated menu */
            StopCoroutine(_GenerateMenuCoroutineName);

            /* Query server for leaderboard info */
            StartCoroutine(_GenerateMenuCoroutineName);
        }
        else
        {
            _MenuGenerator.ClearPreviousItems();
            offlineGraphic.SetActive(true);
        }
    }

    /// <summary>
    /// iTween calls this by name on each update of the fade in DelayedFadeIn, so renaming it would
    /// silently stop the fade.
    /// </summary>
    private void SetAlpha(float _alpha)
    {
        _WidgetContainer.alpha = _alpha;
    }

    /* Show screen */
    public void Show()
    {
        _Navigation.Show();
        _Navigation.LeaderboardViewChanged(this.leaderboardView);
        _IsShowing = true;
        StartCoroutine(DelayedFadeIn());
        Refresh();
    }
    IEnumerator DelayedFadeIn()
    {
        yield return new WaitForEndOfFrame();
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.25f,
            "easetype", iTween.EaseType.linear, "onupdate", "SetAlpha"));
    }

    /* Hide screen */
    public void Hide()
    {
        _IsShowing = false;
        // Tweens are stopped first so that a running fade-in cannot raise alpha again after it is
        // set to 0.
        iTween.Stop(gameObject);
        SetAlpha(0f);
    }

	#region Helpers

    /* Clear any items from previous menu creations */
    private void ClearPreviousItems()
    {
        if (_MenuGenerator == null)
            return;
        _MenuGenerator.ClearPreviousItems();
    }

    private void ShowLoadingGraphic()
    {
        if (loadingGraphic == null)
            return;
        loadingGraphic.SetActive(true);
    }

    private void HideLoadingGraphic()
    {
        if (loadingGraphic == null)
            return;
        loadingGraphic.SetActive(false);
    }

	private IEnumerator StartMenuGeneration()
  	{
        // This delay is the window in which Refresh or a view change can cancel the request before
        // any rows are cleared.
        yield return new WaitForSeconds(0.25f);
        ShowLoadingGraphic();

        /* Clear any previously generated items */
        ClearPreviousItems();
        
        /* Add delegates to high score retrieval event */
        Leaderboard.RegisterHighscoreRecievedAction(GenerateMenu);

        /* Request high score data */
        Leaderboard.GetLeaderboardData(leaderboardView);
  	}

    /* Generate leaderboard information */
    private void GenerateMenu()
    {
        /* Get high scores from leaderboard manager */
        HighScoreData[] highScores = Leaderboard.Highscores;

        /* Using the menu generator, generate the newly generated leaderboard menu */
        _MenuGenerator.Generate<HighScoreData>(highScores, OnItemGenerated, OnMenuGenerated);

        // This is the only place the loading graphic is hidden, once scores have arrived and rows
        // are built.
        HideLoadingGraphic();
    }

    /* actions to run when the menu generation completes */
    private void OnMenuGenerated()
    {

    }
	
    /* Apply information to created item */
    private void OnItemGenerated(GameObject generatedItem, HighScoreData highScoreInfo)
    {
        /* Set level info for level items */
        var leaderboardMenuItem = generatedItem.GetComponent<LeaderboardMenuItem>();
        leaderboardMenuItem.SetLeaderboardInfo(highScoreInfo);
    }

	#endregion
    private void Update()
    {
        if (!_IsShowing)
        {
            return;
        }
        foreach (IPlayerControl pControl in PlayerControlManager.ActivePlayerControls)
        {
            if(pControl.CheckLeaderboardRight()){
                ChangeLeaderboardView(KeyCode.RightArrow);
                // The break stops at the first control that pressed a direction, so the view
                // changes at most once per frame.
                break;
            }
            if(pControl.CheckLeaderboardLeft()){
                ChangeLeaderboardView(KeyCode.LeftArrow);
                break;
            }
        }
    }

    LeaderboardViewType leaderboardView = LeaderboardViewType.GlobalPersonalRank;

    private void ChangeLeaderboardView(KeyCode direction){
        StopCoroutine(_GenerateMenuCoroutineName);
        // Right cycles GlobalPersonalRank to Friends to GlobalTop and back. Left goes the reverse
        // way, so left from GlobalPersonalRank gives GlobalTop.
        switch(leaderboardView){
        case LeaderboardViewType.GlobalPersonalRank:
            leaderboardView = (direction == KeyCode.LeftArrow? LeaderboardViewType.GlobalTop : LeaderboardViewType.Friends); break;
        case LeaderboardViewType.Friends:
            leaderboardView = (direction == KeyCode.LeftArrow? LeaderboardViewType.GlobalPersonalRank : LeaderboardViewType.GlobalTop); break;
        case LeaderboardViewType.GlobalTop:
            leaderboardView = (direction == KeyCode.LeftArrow? LeaderboardViewType.Friends : LeaderboardViewType.GlobalPersonalRank); break;
        }
        _Navigation.LeaderboardViewChanged(leaderboardView);
        // Offline, the stopped coroutine is not restarted, so the rows already shown stay as they
        // were.
        if (StarwhalUser.IsOnline())
        {
            StartCoroutine(_GenerateMenuCoroutineName);
        }
    }
}
