// Stand-in for InControl's InputControl and TwoAxisInputControl: a control's value as the host sets it
// (SetValue / SetPressed; stick: SetValue(x, y)). Like Unity's Input, a change set between frames (or during
// frame N) takes effect at the next frame; WasPressed is true only in that frame
// (UnityEngine.Time.frameCount). A button is pressed when its value is above 0.5.
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        private const float PressThreshold = 0.5f;

        private float mValue;
        private float mNextValue;
        private bool mHasNext;
        private int mNextFrame;
        private int mChangeFrame = -1;

        public float Value { get { Refresh(); return mValue; } }

        public bool IsPressed { get { return Value > PressThreshold; } }

        public bool WasPressed { get { return IsPressed && mChangeFrame == Time.frameCount; } }

        // Host: the control's new value (a button 0 or 1, an axis -1..1), effective from the next frame.
        public void SetValue(float value)
        {
            Refresh();
            mNextValue = value;
            mNextFrame = Time.frameCount + 1;
            mHasNext = true;
        }

        // Host: presses (1) or releases (0) a button.
        public void SetPressed(bool pressed)
        {
            SetValue(pressed ? 1f : 0f);
        }

        private void Refresh()
        {
            if (!mHasNext || Time.frameCount < mNextFrame)
            {
                return;
            }
            bool wasPressed = mValue > PressThreshold;
            mValue = mNextValue;
            mHasNext = false;
            if ((mValue > PressThreshold) != wasPressed)
            {
                mChangeFrame = mNextFrame;
            }
        }
    }

    public class TwoAxisInputControl
    {
        private readonly InputControl mX = new InputControl();
        private readonly InputControl mY = new InputControl();

        public float X { get { return mX.Value; } }

        public float Y { get { return mY.Value; } }

        public Vector2 Vector { get { return new Vector2(X, Y); } }

        // Host: the stick's position, each axis -1..1, effective from the next frame.
        public void SetValue(float x, float y)
        {
            mX.SetValue(x);
            mY.SetValue(y);
        }
    }
}
