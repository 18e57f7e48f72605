/*
 * On start, points the Wii U gamepad at the TV's output and begins loading MainScene
 * asynchronously.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    void Start()
    {
        UnityEngine.WiiUCore.gamePadSource = UnityEngine.WiiUCore.tvSource;
        UnityEngine.Application.LoadLevelAsync("MainScene");
    }
}
