/// <summary>
/// Colour selector for AI slots. Setup keeps the current colour if no other slot holds it, or else
/// takes the next one. RemoveSettings releases the colour back to the shared container.
/// </summary>
public class AISelectColor : BaseSelectColor
{

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public override void Setup()
    {
        base.Setup();
        ChangeColor(PlayerSettingsItemDirection.None);
    }

    public override void RemoveSettings()
    {
        PlayerColorContainer.ReleaseColor(_CurrentColor);
        _CurrentColor = null;

        base.RemoveSettings();
    }
}
