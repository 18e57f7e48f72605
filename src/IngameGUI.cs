/*
 * Picks the child IngameGUILayout that matches the configured GUI layout option, activates it and
 * deactivates the others. Layouts are collected on Initialize, including inactive ones, before any
 * selection is made.
 */
using System.Linq;

public class IngameGUI : BaseInGameGUI
{
    private IngameGUILayout[] _GuiLayouts;

    public override void Initialize()
    {
        _GuiLayouts = GetComponentsInChildren<IngameGUILayout>(true);

        SetLayoutType(GameOptions.InGameGUILayout);

        foreach (IngameGUILayout layout in _GuiLayouts)
        {
            layout.Initialize();
        }
    }

    public override void Show()
    {
        StopAllCoroutines();
        gameObject.SetActive(true);
        SetLayoutType(GameOptions.InGameGUILayout);
        ShowGUI();
    }

    protected override void Setup() 
    {
        SetLayoutType(GameOptions.InGameGUILayout);
    }

    private void ShowGUI()
    {
        _CurrentLayout.Show();

        foreach (IngameGUILayout layout in _GuiLayouts)
        {
            layout.SetVisualState(layout == _CurrentLayout);
        }
    }

    private void SetLayoutType(GUILayoutType layoutType)
    {
        _CurrentLayout = _GuiLayouts.FirstOrDefault(layout => layout.LayoutType == layoutType);

        if (_CurrentLayout == null)
        {
            // Falls back to the first layout when none matches, so the array needs at least one
            // entry.
            _CurrentLayout = _GuiLayouts[0];
        }
    }
}
