/*
 * Holds three session-wide audio switches, for voice-over, music and sounds, as static flags that
 * all start on. The properties only read and write them; nothing here applies them.
 */
using UnityEngine;

public sealed class StateInformation : MonoBehaviour
{
    private static bool enableVO = true;
    private static bool enableMusic = true;
    private static bool enableSounds = true;

    public static bool EnableVO
    {
        get { return StateInformation.enableVO; }
        set { StateInformation.enableVO = value; }
    }

    public static bool EnableMusic
    {
        get { return StateInformation.enableMusic; }
        set { StateInformation.enableMusic = value; }
    }

    public static bool EnableSounds
    {
        get { return StateInformation.enableSounds; }
        set { StateInformation.enableSounds = value; }
    }
}
