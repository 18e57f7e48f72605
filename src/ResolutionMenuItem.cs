/*
 * One resolution entry: it shows its size and, when triggered, logs it and asks the owning
 * ResolutionMenu to apply it. SetResolutionInfo must run before any trigger.
 */
using UnityEngine;

public class ResolutionMenuItem : MonoBehaviour 
{
    [SerializeField]
    private UILabel _ResolutionLabel;

    private TargetResolution _Resolution;
    private ResolutionMenu _Menu;

    public void SetResolutionInfo(TargetResolution resolution, ResolutionMenu menu)
    {
        _Resolution = resolution;
        _Menu = menu;
        _ResolutionLabel.text = _Resolution.ToString();
    }
    
    void OnItemTriggered()
    {
        Debug.Log(_Resolution.ToString());
        _Menu.SetResolution(_Resolution);
    }
}
