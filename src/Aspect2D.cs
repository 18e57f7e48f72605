/*
 * Keeps the UIRoot's manualHeight matched to the screen's aspect ratio. Start picks one set of
 * heights for the running platform, and each Update classifies Camera.main.aspect and copies the
 * matching height from that set, so a change in window shape takes effect on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Aspect2D : MonoBehaviour
{
    [SerializeField]
    private List<AspectRatioManualHeight> ManualHeight;

    private ManualHeights _CurrentManualHeights;
    private UIRoot _UIRoot;

    // Use this for initialization
    void Start()
    {
        _UIRoot = GetComponent<UIRoot>();

        // The first entry whose platform flags include the running platform wins; if none matches,
        // entry 0 is used, so the list needs at least one entry.
        AspectRatioManualHeight platformHeight = ManualHeight.FirstOrDefault(manualHeight => PlatformController.IsItemOnPlatform(manualHeight.RuntimePlatforms));
        if (platformHeight == null)
        {
            platformHeight = ManualHeight[0];
        }

        _CurrentManualHeights = platformHeight.ManualHeight;
    }

    // Update is called once per frame
    void Update()
    {
        switch (GetCurrentAspectRatio())
        {
            case AspectRatio.Aspect16x9:
                _UIRoot.manualHeight = _CurrentManualHeights.Aspect16x9;
                break;
            case AspectRatio.Aspect16x10:
                _UIRoot.manualHeight = _CurrentManualHeights.Aspect16x10;
                break;
            case AspectRatio.Aspect4x3:
                _UIRoot.manualHeight = _CurrentManualHeights.Aspect4x3;
                break;
            case AspectRatio.Aspect5x4:
                _UIRoot.manualHeight = _CurrentManualHeights.Aspect5x4;
                break;
            default:
                _UIRoot.manualHeight = _CurrentManualHeights.DefaultAspect;
                break;
        }
    }

    public static AspectRatio GetCurrentAspectRatio()
    {
        // The bands don't overlap: 16:9 is about 1.78, 16:10 is 1.6, 4:3 is about 1.33 and 5:4
        // must be 1.25 almost exactly; anything else, such as 3:2 at 1.5, gives AspectOther.
        if (Camera.main.aspect > 1.7 && Camera.main.aspect < 1.9)
        {
            return AspectRatio.Aspect16x9;
        }
        else if (Camera.main.aspect > 1.59 && Camera.main.aspect < 1.62)
        {
            return AspectRatio.Aspect16x10;
        }
        else if (Camera.main.aspect > 1.3 && Camera.main.aspect < 1.4)
        {
            return AspectRatio.Aspect4x3;
        }
        else if (Mathf.Approximately(Camera.main.aspect, 1.25f))
        {
            return AspectRatio.Aspect5x4;
        }

        return AspectRatio.AspectOther;
    }

    public static bool IsSameAsCurrentAspectRatio(AspectRatio aspectRatio)
    {
        AspectRatio currentartio = Aspect2D.GetCurrentAspectRatio();

        // True when every bit of the current ratio is also set in aspectRatio, so a value made by
        // OR-ing several ratios matches any of them.
        return (currentartio & aspectRatio) == currentartio;
    }
}
