// Stand-in for 2D Toolkit's tk2dCamera and tk2dCameraSettings: a camera whose settings (field of view) live on
// its settings root, the camera itself.
using UnityEngine;

public class tk2dCameraSettings
{
    public float fieldOfView = 60f;
}

public class tk2dCamera : MonoBehaviour
{
    [SerializeField] private tk2dCameraSettings _CameraSettings = new tk2dCameraSettings();

    public tk2dCamera SettingsRoot { get { return this; } }

    public tk2dCameraSettings CameraSettings { get { return _CameraSettings; } }
}
