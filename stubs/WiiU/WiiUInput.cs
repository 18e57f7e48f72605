// Stand-in for Unity for Wii U's WiiUInput and WiiUGamePadState: hands out the device objects, and keeps
// rumble and GamePad-speaker settings (nothing is felt or heard). The GamePad is always there; Pro
// Controllers and Remotes on channels 0-3 are connected by the host. A rumble pattern plays for one frame
// per pattern entry (length) or until ControlMotor switches the motor off.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WiiUGamePadState
    {
        internal WiiUGamePadState()
        {
        }

        internal bool motorOn { get; private set; }

        public void ControlMotor(byte[] pattern, int length)
        {
            motorOn = pattern != null && length > 0;
        }

        public void StopMotor()
        {
            motorOn = false;
        }
    }

    public static class WiiUInput
    {
        private const int Channels = 4;

        private static WiiUGamePad _GamePad = new WiiUGamePad();
        private static readonly Dictionary<int, WiiUGamePadState> GamePadStates = new Dictionary<int, WiiUGamePadState>();
        private static readonly WiiURemote[] Remotes = new WiiURemote[Channels];
        private static readonly WiiUProController[] ProControllers = new WiiUProController[Channels];
        private static readonly Dictionary<uint, int> RumbleEndFrames = new Dictionary<uint, int>();
        private static readonly List<AudioSource> GamePadAudioSources = new List<AudioSource>();

        public enum Status
        {
            INPUT_STATUS_NONE = 0,
            INPUT_STATUS_ERROR_DISCONNECTED = 1
        }

        public static WiiUGamePad GetGamePad()
        {
            return _GamePad;
        }

        /// <summary>A remote for every channel; one the host has not connected reports the disconnected error.</summary>
        public static WiiURemote GetRemote(uint channel)
        {
            if (channel >= Channels)
            {
                return new WiiURemote();
            }
            return Remotes[channel] ?? (Remotes[channel] = new WiiURemote());
        }

        /// <summary>null when no Pro Controller is connected on the channel.</summary>
        public static WiiUProController GetProController(uint channel)
        {
            return channel < Channels ? ProControllers[channel] : null;
        }

        public static WiiUGamePadState GamePadState(int index)
        {
            WiiUGamePadState state;
            if (!GamePadStates.TryGetValue(index, out state))
            {
                state = new WiiUGamePadState();
                GamePadStates[index] = state;
            }
            return state;
        }

        public static bool IsRumbleMotorPlaybackPlaying(uint channel)
        {
            int endFrame;
            return RumbleEndFrames.TryGetValue(channel, out endFrame) && Time.frameCount < endFrame;
        }

        public static void PlayRumbleMotor(uint channel, byte[] pattern, int length)
        {
            RumbleEndFrames[channel] = Time.frameCount + System.Math.Max(0, length);
        }

        /// <summary>Off stops a playing pattern; on keeps the motor going until switched off.</summary>
        public static void ControlMotor(uint channel, bool on)
        {
            if (on)
            {
                RumbleEndFrames[channel] = int.MaxValue;
            }
            else
            {
                RumbleEndFrames.Remove(channel);
            }
        }

        public static void AssignAudioSourceToGamePad(AudioSource source)
        {
            if (source != null && !GamePadAudioSources.Contains(source))
            {
                GamePadAudioSources.Add(source);
            }
        }

        /// <summary>For the host: plugs a Pro Controller into a channel (0-3), or pulls it out.</summary>
        public static void SetProControllerConnected(uint channel, bool connected)
        {
            ProControllers[channel] = connected ? ProControllers[channel] ?? new WiiUProController() : null;
        }

        /// <summary>For the host: connects or disconnects the Remote on a channel (0-3).</summary>
        public static void SetRemoteConnected(uint channel, bool connected)
        {
            GetRemote(channel).connected = connected;
        }

        /// <summary>For the host, between tests: a fresh GamePad, no other controllers, no rumble.</summary>
        public static void ResetDevices()
        {
            _GamePad = new WiiUGamePad();
            GamePadStates.Clear();
            System.Array.Clear(Remotes, 0, Channels);
            System.Array.Clear(ProControllers, 0, Channels);
            RumbleEndFrames.Clear();
            GamePadAudioSources.Clear();
        }
    }
}
