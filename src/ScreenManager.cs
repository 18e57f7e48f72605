/*
 * Root state manager. On Start it registers every BaseScreen child, sets Bootstate first, then
 * runs the base Start. It hides the cursor outside the editor and reapplies the stored volumes
 * when the app resumes.
 */
using UnityEngine;

public class ScreenManager : BaseStateManager
{
    protected override void Start()
    {
        if (!Application.isEditor)
            Screen.showCursor = false;

        // Passing true includes inactive children, so screens that start disabled are registered
        // too.
        BaseScreen[] screens = GetComponentsInChildren<BaseScreen>(true);
        SetStates(screens);

        BootUpState();
        
        base.Start();
    }

    private void BootUpState()
    {
        this.ChangeState<Bootstate>();
    }

    protected override void Update()
    {
        base.Update();
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
        }
        else
        {
            Audio.ChangeAmbientSceneVolume(GameOptions.SFXVolume);
            Audio.ChangeAmbientGameVolume(GameOptions.MusicVolume);
        }
    }
}
