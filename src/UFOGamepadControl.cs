/*
 * Maps one InControl device to UFO input: an Action2 press force-pushes, a held Action1 boosts,
 * and the left stick gives the direction.
 */
using UnityEngine;
using InControl;

public class UFOGamepadControl : IUFOControl
{

    InputDevice _Device;

    public UFOGamepadControl(InputDevice device)
    {
        _Device = device;
    }

    public bool CheckForcePush()
    {
        return _Device.Action2.WasPressed;
    }

    public bool CheckBoost()
    {
        return _Device.Action1.IsPressed;
    }

    public Vector2 GetJoystickVector()
    {
        return _Device.LeftStick.Vector;
    }
}
