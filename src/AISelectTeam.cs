/// <summary>
/// Team selector for AI slots that steps one team right on every Setup.
/// </summary>
public class AISelectTeam : PlayerSelectTeam
{
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public override void Setup()
    {
        base.Setup();

        ChangeTeam(PlayerSettingsItemDirection.Right);
    }
}
