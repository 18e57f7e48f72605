// Stand-in for Unity's small enums: SendMessageOptions, Space, KeyCode, RuntimePlatform.
// Only the members src names, plus the platforms the host can report (PS3, PS4, XboxOne).
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum Space { World, Self }

    public enum KeyCode
    {
        None, Backspace, R,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadEnter, UpArrow, DownArrow, RightArrow, LeftArrow,
        Return, Escape, Minus, Equals, C, E, L, Q, T,
        // The pad buttons the PlayStation and Xbox controls read, joysticks 1 to 4.
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button7,
        Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button7,
        Joystick3Button0, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button7,
        Joystick4Button0, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button7
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WiiU, PS3, PS4, XboxOne }
}
