/*
 * Lets the time scale be typed on the numeric keypad at run time. KeypadEnter switches input mode
 * on; digits and the period build currentScale, which OnGUI shows at the top centre, and a second
 * KeypadEnter passes it to SetTimeScale and clears the entry, while Backspace clears it at any
 * time. currentScale holds float.MinValue to mean nothing has been typed yet.
 */
using UnityEngine;
    
public class ChangeTimeScale : MonoBehaviour
{
    public Font textFont;
    public bool showDebugInfo;

    /// <summary>
    /// Divisor for the next fractional digit: 10 for tenths, then 100, and so on.
    /// </summary>
    private int currentFractionPosition = 10;
    private bool isInputingValue = false;
    private bool isFraction = false;
    /// <summary>
    /// Counts all typed digits, whole and fractional together; KeyPressed ignores any after the
    /// third.
    /// </summary>
    private int numeralCount = 0;
    private float currentScale = float.MinValue;

    private Rect positionRect;
    private float targetWidth = 200f;
    
    private GUIStyle labelStyle = new GUIStyle();

    private void Start()
    {
        if(textFont != null)
        {
            labelStyle.font = textFont;
        }

        labelStyle.normal.textColor = Color.white;
        
        // Computed once from the screen width at Start: a box 200 wide, centred horizontally, 10
        // units from the top.
        positionRect = new Rect(Screen.width / 2 - targetWidth / 2f, 10f, targetWidth, 50f);
    }

    public void SetTimeScale(float timeScale)
    {
        // Out-of-range values are clamped to 0.01..99, so typing 0 gives 0.01 and typing 123 gives
        // 99.
        if (timeScale > 99 || timeScale < 0.01f)
        {
            if (showDebugInfo)
            {
                DebugText.LogWarning("ChangeTimeScale - Time scale of value (" + timeScale + ") was out of range! Clamping between (0.01 - 99)");
            }

            timeScale = Mathf.Clamp(timeScale, 0.01f, 99);
        }

        Time.timeScale = timeScale;

        if(showDebugInfo)
        {
            DebugText.Log("ChangeTimeScale - Time Scale changed to: " + timeScale);
        }
    } 

	private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Backspace))
        {
            ResetValues();
        }

        if(Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if(isInputingValue)
            {
                // Enter with no digits typed leaves the time scale unchanged but still closes
                // input mode.
                if (currentScale != float.MinValue)
                {
                    SetTimeScale(currentScale);
                }

                ResetValues();
            }

            // Toggled after the commit, so one Enter both applies the value and closes input, and
            // the next Enter opens it again.
            isInputingValue = !isInputingValue;
        }

        if(isInputingValue)
        {
            CheckKeyPresses();
        }
    }

    private void ResetValues()
    {
        currentScale = float.MinValue;
        numeralCount = 0;
        currentFractionPosition = 10;
        isFraction = false;
    }

    private void OnGUI()
    {
        if(isInputingValue)
        {
            float scale = currentScale != float.MinValue ? currentScale : 0;

            GUI.Label(positionRect, "Time Scale: " + scale, labelStyle);
        }
    }

    private void KeyPressed(int keyValue)
    {
        if (numeralCount < 3)
        { 
            if (!isFraction)
            {
                if (currentScale != float.MinValue)
                {
                    // Whole digits shift the value left: typing 4 then 2 gives 4, then 42.
                    currentScale = (currentScale * 10) + keyValue;
                }
                else
                {
                    currentScale = keyValue;
                }
            }
            else
            {
                // Typing 1, period, 2, 5 gives 1, then 1 + 2/10 = 1.2, then 1.2 + 5/100 = 1.25; a
                // fourth digit is ignored.
                float fraction = (float)keyValue / (float)currentFractionPosition;
                currentFractionPosition *= 10;
                currentScale += fraction;
            }

            numeralCount++;
        }
    }

    private void StartFraction()
    {
        isFraction = true;

        // A leading period starts from 0, so period then 5 gives 0.5.
        if(currentScale == float.MinValue)
        {
            currentScale = 0;
        }
    }

    private void CheckKeyPresses()
    {
        // The else-if chain handles at most one keypad key per frame.
        if(Input.GetKeyDown(KeyCode.Keypad0))
        {
            KeyPressed(0);
        }
        else if(Input.GetKeyDown(KeyCode.Keypad1))
        {
            KeyPressed(1);
        }
        else if(Input.GetKeyDown(KeyCode.Keypad2))
        {
            KeyPressed(2);
        }
        else if(Input.GetKeyDown(KeyCode.Keypad3))
        {
            KeyPressed(3);
        }
        else  if(Input.GetKeyDown(KeyCode.Keypad4))
        {
            KeyPressed(4);
        }
        else  if(Input.GetKeyDown(KeyCode.Keypad5))
        {
            KeyPressed(5);
        }
        else  if(Input.GetKeyDown(KeyCode.Keypad6))
        {
            KeyPressed(6);
        }
        else  if(Input.GetKeyDown(KeyCode.Keypad7))
        {
            KeyPressed(7);
        }
        else  if(Input.GetKeyDown(KeyCode.Keypad8))
        {
            KeyPressed(8);
        }
        else  if(Input.GetKeyDown(KeyCode.Keypad9))
        {
            KeyPressed(9);
        }
        else if(Input.GetKeyDown(KeyCode.KeypadPeriod))
        {
            StartFraction();
        }
    }
}
