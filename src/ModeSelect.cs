/*
 * Mode selection screen that turns on the background and menu music on entry, and requests
 * PlayerSelect before running the base continue step.
 */
using UnityEngine;

public class ModeSelect : CarouselBaseScreen
{
    public override void Enter()
    {
        SetBackgroundState(true);
        SingletonBase<MusicPlayer>.Instance.StartPlaylist(MusicPlaylistType.Menus);
        base.Enter();
    }

    public override void ContinueToNextScreen()
    {
        stateManager.ChangeState<PlayerSelect>();
        base.ContinueToNextScreen();
    }
}
