/*
 * Input for UFO play: force push, boost, and a 2D stick direction.
 */
using UnityEngine;

public interface IUFOControl
{
    bool CheckForcePush();
    bool CheckBoost();
    Vector2 GetJoystickVector();
}
