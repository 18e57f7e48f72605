using UnityEngine;

/// <summary>
/// Recolours widgets on highlight, unhighlight and reset messages broadcast by MenuItemBase.
/// </summary>
public class MenuItemHighlight : MonoBehaviour
{
    /* Member holding reference to widget */
    [SerializeField]
    private UIWidget[] widgets;

    /* member holding default color */
    [SerializeField]
    private Color defaultColor = Color.white;

    /* Member holding highlighted color */
    [SerializeField]
    private Color highlightedColor = new Color(0.95f, 0.24f, 0.85f);

    public Color DefaultColor
    {
        get { return defaultColor; }
    }

    public Color HightlightedColor
    {
        get { return highlightedColor; }
        set { highlightedColor = value; }
    }

    /* Default to the game object this object is attached to */
    void Awake()
    {
        GetWidgets();
    }

    #region Helpers

    /* Sets fields to default values */
    private void GetWidgets()
    {
        if (widgets == null || widgets.Length < 1)
        {
            // With none assigned in the inspector, all child widgets, including the object's own,
            // are used.
            widgets = GetComponentsInChildren<UIWidget>();
        }
    }

    #endregion

    #region Highlight setters

    /* Set to highlighted color */
    public void SetToHightlight()
    {
        SetWidgetColor(HightlightedColor);
    }

    /* Set to default color */
    public void SetToUnhighlight()
    {
        SetWidgetColor(defaultColor);
    }

    #endregion

    #region Event methods

    private void OnHighlight()
    {
        SetWidgetColor(highlightedColor);
    }

    private void OnUnhighlight()
    {
        SetWidgetColor(defaultColor);
    }

    private void OnReset()
    {
        SetWidgetColor(defaultColor);
    }

    #endregion

    #region Widget Controller

    /* Loop through widgets */
    private void SetWidgetColor(Color targetColor)
    {
        // An empty list after Awake means nothing is coloured.
        if (widgets == null || widgets.Length < 1)
        {
            return;
        }

        foreach (var widget in widgets)
        {
            widget.color = targetColor;
        }
    }

    #endregion
}
