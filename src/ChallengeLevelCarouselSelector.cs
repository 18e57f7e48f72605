/*
 * Drives the challenge level carousel page. Show switches the game into challenge mode, starts the
 * menu playlist and marks the page as selected, which enables the per-frame leaderboard check and
 * refreshing. Hide and Reset clear that flag and hide the leaderboard. Toggling the leaderboard
 * slides the page left from its recorded position to reveal the leaderboard menu, or slides it
 * back to hide it. Items are generated from the challenge levels of the currently chosen
 * difficulty, and each item is given its level data before it is added to the options.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ChallengeLevelCarouselSelector : LevelCarouselOptions {
	[SerializeField]
	private LevelLeaderboardMenu _LeaderboardMenu;
  
  [SerializeField]
  private GameObject leaderboardUIPrompt;
	
	// Current selection being highlighted.
  private bool _IsCurrentlySelected;
  
	// The leaderboard is showing.
  private bool _IsShowingLeaderboard;
  
	// Original menu position. Level selector slides over to show the leaderboard.
	private Vector3 _OriginalPosition;
	
	/// <summary>
	/// Records the resting position before any slide, because both leaderboard tweens are computed
	/// from it.
	/// </summary>
	private void Start() {
		_OriginalPosition = transform.localPosition;
    
    Bootstate.OnBooted += OnRebooted;
    ChallengeLevelManager.CurrentLevelUpdated += CurrentLevelUpdated;
	}
  
  private void OnRebooted() {
    Refresh();
  }
  
  private void CurrentLevelUpdated() {
    if (_LeaderboardMenu.IsShowing) {
      _LeaderboardMenu.Refresh();
    }
  }
  
  public override void Show() {
    SingletonBase<PlayerOptions>.Instance.IsInChallengeMode = true;
    SingletonBase<TimeController>.Instance.SetTimeStep();
    SingletonBase<MusicPlayer>.Instance.StartPlaylist(MusicPlaylistType.Menus);
    
    _IsCurrentlySelected = true;
    
    if (leaderboardUIPrompt != null) {
      leaderboardUIPrompt.SetActive(true);
    }
    
    base.Show();
  }
  
  public override void Hide() {
    Reset();
    base.Hide();
    
    if (leaderboardUIPrompt != null) {
      leaderboardUIPrompt.SetActive(false);
    }
  }
	
	public override void Reset() {
		_IsCurrentlySelected = false;
    _IsShowingLeaderboard = false;
		HideLeaderboard();
    
    if (leaderboardUIPrompt != null) {
      leaderboardUIPrompt.SetActive(false);
    }
    
    base.Reset();
	}
  
  private void Update() {
    CheckForLeaderboard();
    
    TestRefresh();
  }
	
	private void TestRefresh() {
		if (_IsCurrentlySelected && Application.isEditor && Input.GetKeyDown(KeyCode.R)) {
			Refresh();
		}
	}
  
  private void CheckForLeaderboard() {
    // Leaderboard input is ignored unless the page is selected, no platform overlay is up, the
    // leaderboard is connected, and the build is the full version or a debug build.
    if (!_IsCurrentlySelected || PlatformOverlayController.IsOverlayOn || !Leaderboard.IsConnected() || (DemoManager.GameVersionType != VersionType.Full && !Debug.isDebugBuild) ) {
      return;
    }
    
    foreach (IPlayerControl playerControl in PlayerControlManager.ActivePlayerControls) {
      if (playerControl.CheckLeaderboard()) {
        // Only the first control that reports the leaderboard input flips the state; the break
        // keeps two players pressing in the same frame from cancelling each other.
        _IsShowingLeaderboard = !_IsShowingLeaderboard;
        if (_IsShowingLeaderboard) {
          ShowLeaderboard();
        } else {
          HideLeaderboard();
        }
        
        break;
      }
    }
  }
  
  private void RefreshLeaderboard() {
    _LeaderboardMenu.Refresh();
  }
  
  private void ShowLeaderboard() {
    _ParentIcon.SetActiveState(false);
    
    _LeaderboardMenu.Show();
    
    // Slides 365 units left of the resting position, so a resting x of 100 tweens to -265.
    TweenPosition(_OriginalPosition + new Vector3(-365f, 0f, 0f));
  }
	
	private void TweenPosition(Vector3 targetPosition) {
    iTween.MoveTo(gameObject, iTween.Hash(
      "position", targetPosition, 
      "time", 0.25f, 
      "easetype", iTween.EaseType.easeInOutQuad, 
      "islocal", true,
      "oncomplete", "TweenPositionCompleted"));
	}
  
  private void HideLeaderboard() {
    if (_ParentIcon != null) {
      _ParentIcon.SetActiveState(true);
    }
    
    _LeaderboardMenu.Hide();
    
    // Works if the item is inactive or not!
    TweenPosition(_OriginalPosition);
  }
  
  protected override void GenerateMenu() {
    // Level Select Screen will already have the difficulty set based on the selected category
    IEnumerable<ChallengeLevelStoredData> levels = ChallengeLevelManager.GetChallengeTypeLevels(
                levelInfo => levelInfo.difficulty == ChallengeLevelSelect.LevelDifficulty);
    
    _MenuGenerator.Generate(levels, OnItemGenerated, OnMenuGenerated);
  }
  
  /// <summary>
  /// Does nothing unless the page is showing, since _IsCurrentlySelected is set only in Show and
  /// cleared in Reset.
  /// </summary>
  public void Refresh() {
    // Call refresh from the .js side while we're still showing.
    if (!_IsCurrentlySelected) {
      return;
    }
    
    ClearPreviousItems();
    StartCoroutine(DelayRefresh());
  }
  
  private IEnumerator DelayRefresh() {
    // Needed to make sure the currentItem is updated correctly.
    yield return new WaitForEndOfFrame();
    
    GenerateMenu();
    
    // After regeneration, the screen's selection is pointed at the current item before the linker,
    // if present, replaces it with its first item.
    _BaseScreen.SelectedMenuItem = _CurrentSelectedItem;

    GetFirstItemFromLinker();
  }
  
	private void OnItemGenerated(GameObject generatedItem, ChallengeLevelStoredData levelInfo) {
		ChallengeLevelMenuItem challengeLevelMenuItem = generatedItem.GetComponent<ChallengeLevelMenuItem>();
		challengeLevelMenuItem.SetLevelInfo(levelInfo);
    
    AddItemToOptionsContainer(generatedItem);
	}
}
