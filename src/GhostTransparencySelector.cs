/*
 * Keeps the ghost alpha option in step with a slider: SetSliderValue copies the stored value into
 * the slider and label, SliderValueChanged writes slider moves back, and selection refreshes the
 * label.
 */
using UnityEngine;

public class GhostTransparencySelector : MonoBehaviour 
{
    #region Fields
    [SerializeField]
    UISlider _Slider;

    [SerializeField]
    UILabel _AlphaDisplayLabel;
    #endregion

    #region Context-Based Event Methods
    void OnSelect(KeyCode key)
    {
        SetTextValue();
    }
    #endregion

    #region Public Methods
    public void SetSliderValue()
    {
        _Slider.value = GameOptions.GhostAlpha;
        SetTextValue();   
    }

    public void SliderValueChanged()
    {
        GameOptions.GhostAlpha = _Slider.value;
    }
    #endregion

    #region Private Methods
    private void SetTextValue()
    {
        // Scales the 0 to 1 slider value to a percentage, so 0.5 is shown as 50.
        _AlphaDisplayLabel.text = (_Slider.value * 100).ToString();
    }
    #endregion
}
