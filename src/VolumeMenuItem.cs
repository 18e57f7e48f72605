using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// manages a group of VolumeBars
/// sets the overall volume of a sound type (audio, sound effects, etc) 
/// based on the number of VolumBars are on or off
/// </summary>
public class VolumeMenuItem : MonoBehaviour 
{
    #region Fields
    [SerializeField]
    private Color _HighlightedColor;

    [SerializeField]
    VolumeItemType volumeType;

    int targetVolumeLevel;
    List<VolumeBar> _VolumeBars = new List<VolumeBar>();
    #endregion

    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        _VolumeBars.AddRange(GetComponentsInChildren<VolumeBar>());
        // Bar order comes from the object names compared by ordinal, so "Bar10" sorts before
        // "Bar2"; names need equal length to keep their order.
        _VolumeBars.Sort((a, b) => { return string.Compare(a.name, b.name, System.StringComparison.Ordinal); });
    }

	void OnEnable () 
    {
        GetTargetVolume();
	}

    /// <summary>
    /// Retrieves and converts a 0.0f to 1.0f range volume value 
    /// to a the corresponding 0 to maximumNumberOfVolumeBars value
    /// number of volume bars on
    /// </summary>
    private void GetTargetVolume()
    {
        // Sets the bar count from the stored option: 0.55 volume with 10 bars floors to 5 bars.
        if (_VolumeBars != null)
        {
            float volumeValue;
            switch (volumeType)
            {
                case VolumeItemType.Music:
                    volumeValue = GameOptions.MusicVolume;
                    break;
                case VolumeItemType.SFX:
                    volumeValue = GameOptions.SFXVolume;
                    break;
                // Unknown volume types read the music volume.
                default:
                    volumeValue = GameOptions.MusicVolume;
                    break;
            }

            volumeValue *= _VolumeBars.Count;
            targetVolumeLevel = Mathf.FloorToInt(volumeValue);
            // The display is forced so bars appear at once instead of fading in.
            SetVolumeSprites(true);
        }
    }

    private void SetVolumeInfo(bool forceVolumeBarState)
    {
        // The stored volume is rewritten as level over bar count, so 0.55 with 10 bars and one
        // press down saves as 0.4.
        SetVolume();
        SetVolumeSprites(forceVolumeBarState);
        // Plays a click on every change, including presses at a limit.
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_UIclick", 1.0f, false);
    }

    /// <summary>
    /// based on the volume type, set the associated volume value
    /// </summary>
    private void SetVolume()
    {
        switch (volumeType)
        {
            case VolumeItemType.Music:
                GameOptions.MusicVolume = GetVolume();
                break;
            case VolumeItemType.SFX:
                GameOptions.SFXVolume = GetVolume();
                break;
        }
    }
    
    private float GetVolume()
    {
        if (_VolumeBars != null)
        {
            // With no bars this divides 0 by 0 and gives NaN.
            return (float)targetVolumeLevel / (float)_VolumeBars.Count;
        }
        return 1.0f;
    }
    
    /// <summary>
    /// set the volume bar tint based on the targetVolumeLevel
    /// </summary>
    private void SetVolumeSprites(bool forceVolumeBarState)
    {
        if (_VolumeBars == null)
        {
            return;
        }

        for (int i = 0; i < _VolumeBars.Count; i++)
        {
            // The first targetVolumeLevel bars are on, the rest off.
            if (i < targetVolumeLevel)
            {
                _VolumeBars[i].TurnOn(forceVolumeBarState);
                continue;
            }

            _VolumeBars[i].TurnOff(forceVolumeBarState);
        }
    }
    
    #region Context Based
    void OnSelect(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.LeftArrow:
                DecreaseVolume();
                break;
            case KeyCode.RightArrow:
                IncreaseVolume();
                break;
        }
    }

    void DecreaseVolume()
    {
        if (targetVolumeLevel <= 0)
        {
            return;
        }

        targetVolumeLevel--;
        SetVolumeInfo(false);
    }

    void IncreaseVolume()
    {
        if (_VolumeBars == null)
        {
            return;
        }

        // At full volume the press still replays the click and re-saves, with no change.
        if (targetVolumeLevel < _VolumeBars.Count)
        {
            targetVolumeLevel++;
        }
        SetVolumeInfo(false);
    }
    #endregion
}
