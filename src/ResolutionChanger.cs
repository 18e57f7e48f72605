/*
 * Static helpers that either change the screen resolution while keeping the current fullscreen
 * mode, ignoring a null target, or switch fullscreen on its own.
 */
using UnityEngine;

public static class ResolutionChanger 
{
	public static void ChangeResolution(TargetResolution targetResolution)
	{
    	if (targetResolution != null)
        {
    	    Screen.SetResolution(targetResolution.width, targetResolution.height, Screen.fullScreen);
        }
	}

    public static void SetToFullScreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }
}
