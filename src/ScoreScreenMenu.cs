/*
 * Post-match score menu. InitializeState hooks each assigned menu item to its handler and skips
 * unassigned ones. Rematch switches song, fades out and hides the menu; when the fade-out
 * completes it resets and starts the next level with the game timer. Level, mode and player select
 * fully reset the game and change state directly, while exit goes to PostGameState.
 * isTransitioning, set by rematch and cleared on Enter and Exit, blocks every handler; Enter pops
 * the menu in and moves the highlight to rematch at the end of the frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ScoreScreenMenu : BaseMenuScreen
{
    [SerializeField]
    private MenuItemBase rematchItem;

    [SerializeField]
    private MenuItemBase levelSelectItem;

    [SerializeField]
    private MenuItemBase modeSelectItem;

    [SerializeField]
    private MenuItemBase playerSelectItem;

    [SerializeField]
    private MenuItemBase exitItem;

    [SerializeField]
    private GameTimer gameTimer;

    [SerializeField]
    private GameObject MenuBackground;
    
    [SerializeField]
    protected GameObject menuContainer;

    [SerializeField]
    protected GameObject title;

    /// <summary>
    /// Recorded on Enter before the pop-in tween and restored on Exit.
    /// </summary>
    private Vector3 initialScale;

    /// <summary>
    /// Protected so overriding handlers can check and set the same guard.
    /// </summary>
    protected bool isTransitioning;

    public override void InitializeState()
    {
        if(levelSelectItem != null)
        {
            levelSelectItem.ItemTriggeredEvent += LevelSelect_ItemTriggeredEvent;
        }

        if(modeSelectItem != null)
        {
            modeSelectItem.ItemTriggeredEvent += ModeSelect_ItemTriggeredEvent;
        }

        if(exitItem != null)
        {
            exitItem.ItemTriggeredEvent += ExitItem_ItemTriggeredEvent;
        }

        if(playerSelectItem != null)
        {
            playerSelectItem.ItemTriggeredEvent += PlayerSelectItemTriggered;
        }

        if (rematchItem != null)
        {
            rematchItem.ItemTriggeredEvent += Rematch_ItemTriggeredEvent;
        }

        base.InitializeState();
    }

    protected virtual void ExitItem_ItemTriggeredEvent(MenuItemBase item)
    {
        // Exit does not set the guard itself; it is only refused while a rematch fade is running.
        if (isTransitioning) return;

        stateManager.ChangeState<PostGameState>();
    }

    protected virtual void Rematch_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isTransitioning) return;

        // Set first, so presses on any item during the fade are ignored.
        isTransitioning = true;

        SingletonBase<MusicPlayer>.Instance.SwitchToNextSong();

        SingletonBase<TransitionEffectScreen>.Instance.FadeOut(FadeOutComplete);
        
        title.SetActive(false);
        menuContainer.SetActive(false);
    }

    protected virtual void FadeOutComplete()
    {
        // The reset happens before the next level starts, while the screen is faded out.
        SingletonBase<GameResetter>.Instance.Reset();
        
        SingletonBase<LevelLoader>.Instance.StartNextLevel(gameTimer);
    }

    protected virtual void ModeSelect_ItemTriggeredEvent(MenuItemBase item)
    {
        if(isTransitioning) return;

        SingletonBase<GameResetter>.Instance.ResetFullGame();
        
        stateManager.ChangeState<ModeSelect>();
    }

    protected virtual void LevelSelect_ItemTriggeredEvent(MenuItemBase item)
    {
        if (isTransitioning) return;

        SingletonBase<GameResetter>.Instance.ResetFullGame();

        stateManager.ChangeState<LevelSelect>();
    }
    
    protected virtual void PlayerSelectItemTriggered(MenuItemBase item)
    {
        if(isTransitioning) return;

        SingletonBase<GameResetter>.Instance.ResetFullGame();

        stateManager.ChangeState<PlayerSelect>();
    }
    
    public override void Enter()
    {
        base.Enter();

        isTransitioning = false;

        StartCoroutine(WaitToHighlight());
        
        // Must be read before ScaleFrom, which snaps the container to 0.2 times this scale and
        // grows it back. For a base of 1, it goes from 0.2 to 1 over 0.25 s linearly; reading
        // afterwards would store the shrunken value.
        initialScale = menuContainer.transform.localScale;
        menuContainer.SetActive(true);
        title.SetActive(true);
        iTween.ScaleFrom(menuContainer, iTween.Hash("scale", menuContainer.transform.localScale * .2f, "time", .25f, "easetype", iTween.EaseType.linear));
    }

    private IEnumerator WaitToHighlight()
    {
        // At the end of the frame after Enter, the current selection is unhighlighted and rematch
        // is highlighted. With no rematch item, the existing selection stays.
        yield return new WaitForEndOfFrame();

        if (rematchItem == null) yield break;

        SelectedMenuItem.Unhighlight();
        SelectedMenuItem = rematchItem;
        SelectedMenuItem.Highlight();
    }

    public override void Exit()
    {
        isTransitioning = false;
        menuContainer.transform.localScale = initialScale;
        // Leaving the menu always restores normal time scale.
        SingletonBase<TimeController>.Instance.SetTimeScale(1);
        base.Exit();
        // Every IPausable found is unpaused after base.Exit has run.
        SetPausedItems(false);

        RoundWinController.Reset();
    }

    private void SetPausedItems(bool pauseState)
    {
        IPausable[] pausedItems = FindE.FindObjectsOfInterface<IPausable>(this);
        if (pausedItems != null)
        {
            foreach(IPausable item in pausedItems)
            {
                item.OnPause(pauseState);
            }
        }
    }

    
}
