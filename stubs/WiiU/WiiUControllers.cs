// Stand-in for Unity for Wii U's controllers: the GamePad, the Pro Controller and the Wii Remote, with
// their button enums. The host or a test sets each device's state between frames (SetButton, SetSticks;
// devices are connected through WiiUInput); the game reads it like Input: GetButton while held, and
// GetButtonDown only in the first frame that runs after the press.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WiiUGamePadButton
    {
        A, B, X, Y, Left, Right, Up, Down, ZL, ZR, L, R, Plus, Minus
    }

    public enum WiiUProControllerButton
    {
        A, B, X, Y, ZL, ZR, R, Plus, Minus
    }

    public enum WiiUButton
    {
        A, B, One, Two, Left, Right, Up, Down, Plus, Minus
    }

    public class WiiUGamePad
    {
        private readonly WiiUButtonStates<WiiUGamePadButton> _Buttons = new WiiUButtonStates<WiiUGamePadButton>();

        internal WiiUGamePad()
        {
        }

        /// <summary>Each axis from -1 to 1.</summary>
        public Vector2 leftStick { get; private set; }

        public Vector2 rightStick { get; private set; }

        public bool GetButton(WiiUGamePadButton button)
        {
            return _Buttons.Held(button);
        }

        public bool GetButtonDown(WiiUGamePadButton button)
        {
            return _Buttons.Down(button);
        }

        /// <summary>For the host: presses or releases a button from the next frame on.</summary>
        public void SetButton(WiiUGamePadButton button, bool pressed)
        {
            _Buttons.Set(button, pressed);
        }

        /// <summary>For the host: moves both sticks.</summary>
        public void SetSticks(Vector2 left, Vector2 right)
        {
            leftStick = left;
            rightStick = right;
        }
    }

    public class WiiUProController
    {
        private readonly WiiUButtonStates<WiiUProControllerButton> _Buttons = new WiiUButtonStates<WiiUProControllerButton>();

        internal WiiUProController()
        {
        }

        /// <summary>Each axis from -1 to 1.</summary>
        public Vector2 leftStick { get; private set; }

        public Vector2 rightStick { get; private set; }

        public bool GetButton(WiiUProControllerButton button)
        {
            return _Buttons.Held(button);
        }

        public bool GetButtonDown(WiiUProControllerButton button)
        {
            return _Buttons.Down(button);
        }

        /// <summary>For the host: presses or releases a button from the next frame on.</summary>
        public void SetButton(WiiUProControllerButton button, bool pressed)
        {
            _Buttons.Set(button, pressed);
        }

        /// <summary>For the host: moves both sticks.</summary>
        public void SetSticks(Vector2 left, Vector2 right)
        {
            leftStick = left;
            rightStick = right;
        }
    }

    public class WiiURemote
    {
        private readonly WiiUButtonStates<WiiUButton> _Buttons = new WiiUButtonStates<WiiUButton>();

        internal WiiURemote()
        {
        }

        internal bool connected { get; set; }

        /// <summary>Disconnected until the host connects the remote (WiiUInput.SetRemoteConnected).</summary>
        public WiiUInput.Status error
        {
            get { return connected ? WiiUInput.Status.INPUT_STATUS_NONE : WiiUInput.Status.INPUT_STATUS_ERROR_DISCONNECTED; }
        }

        public bool GetButton(WiiUButton button)
        {
            return connected && _Buttons.Held(button);
        }

        public bool GetButtonDown(WiiUButton button)
        {
            return connected && _Buttons.Down(button);
        }

        /// <summary>For the host: presses or releases a button from the next frame on.</summary>
        public void SetButton(WiiUButton button, bool pressed)
        {
            _Buttons.Set(button, pressed);
        }
    }

    /// <summary>
    /// Button state on the engine's frame count: a change set between frames takes effect in the next
    /// frame, and is a "down" edge only in that frame.
    /// </summary>
    internal sealed class WiiUButtonStates<TButton>
    {
        private readonly HashSet<TButton> _Held = new HashSet<TButton>();
        private readonly HashSet<TButton> _Down = new HashSet<TButton>();
        private readonly List<KeyValuePair<int, KeyValuePair<TButton, bool>>> _Changes = new List<KeyValuePair<int, KeyValuePair<TButton, bool>>>();
        private int _Frame = -1;

        internal void Set(TButton button, bool pressed)
        {
            _Changes.Add(new KeyValuePair<int, KeyValuePair<TButton, bool>>(Time.frameCount + 1, new KeyValuePair<TButton, bool>(button, pressed)));
        }

        internal bool Held(TButton button)
        {
            Update();
            return _Held.Contains(button);
        }

        internal bool Down(TButton button)
        {
            Update();
            return _Down.Contains(button);
        }

        /// <summary>Applies the changes due by this frame; only those due in this frame make edges.</summary>
        private void Update()
        {
            int frame = Time.frameCount;
            if (frame == _Frame)
            {
                return;
            }
            _Frame = frame;
            _Down.Clear();
            int applied = 0;
            foreach (KeyValuePair<int, KeyValuePair<TButton, bool>> change in _Changes)
            {
                if (change.Key > frame)
                {
                    break;
                }
                applied++;
                TButton button = change.Value.Key;
                if (!change.Value.Value)
                {
                    _Held.Remove(button);
                    _Down.Remove(button);
                }
                else if (_Held.Add(button) && change.Key == frame)
                {
                    _Down.Add(button);
                }
            }
            _Changes.RemoveRange(0, applied);
        }
    }
}
