// Stand-in for InControl's InputDevice and UnityInputDevice: a gamepad with the controls the game reads (four
// action buttons, bumpers, triggers, the menu button, D-pad and two sticks), whose state the host sets on the
// controls (e.g. device.Action1.SetPressed(true), device.LeftStick.SetValue(x, y)).
namespace InControl
{
    public class InputDevice
    {
        public InputDevice(string name)
        {
            Name = name;
            Action1 = new InputControl();
            Action2 = new InputControl();
            Action3 = new InputControl();
            Action4 = new InputControl();
            LeftBumper = new InputControl();
            RightBumper = new InputControl();
            LeftTrigger = new InputControl();
            RightTrigger = new InputControl();
            Menu = new InputControl();
            DPad = new TwoAxisInputControl();
            LeftStick = new TwoAxisInputControl();
            RightStick = new TwoAxisInputControl();
        }

        public string Name { get; private set; }

        // A description of the device and where its input comes from.
        public virtual string Meta { get { return "Device '" + Name + "'"; } }

        public InputControl Action1 { get; private set; }

        public InputControl Action2 { get; private set; }

        public InputControl Action3 { get; private set; }

        public InputControl Action4 { get; private set; }

        public InputControl LeftBumper { get; private set; }

        public InputControl RightBumper { get; private set; }

        public InputControl LeftTrigger { get; private set; }

        public InputControl RightTrigger { get; private set; }

        // The menu (start) button.
        public InputControl Menu { get; private set; }

        public bool MenuWasPressed { get { return Menu.WasPressed; } }

        public TwoAxisInputControl DPad { get; private set; }

        public TwoAxisInputControl LeftStick { get; private set; }

        public TwoAxisInputControl RightStick { get; private set; }
    }

    // A device read through Unity's joystick input, numbered from 1.
    public class UnityInputDevice : InputDevice
    {
        public UnityInputDevice(int joystickId, string joystickName) : base(joystickName)
        {
            JoystickId = joystickId;
        }

        public int JoystickId { get; private set; }

        public override string Meta { get { return "Device '" + Name + "' on Unity joystick " + JoystickId; } }
    }
}
