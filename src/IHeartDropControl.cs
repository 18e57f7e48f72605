/*
 * Pointer input for the drop player; MouseHeartDropControl reports screen pixels.
 */
using UnityEngine;

public interface IHeartDropControl
{
    bool GetTouchDown();
    bool GetTouchUp();
    Vector3 GetTouchPosition();
}
