// Stand-in for Unity's small enums: SendMessageOptions, Space, KeyCode, RuntimePlatform, SystemLanguage.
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
        Return, Escape, Tab, Minus, Equals, C, E, L, Q, T
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WiiU, PS3, PS4, XboxOne }

    // src only casts a saved int to this type.
    public enum SystemLanguage { }
}
