/// <summary>
/// Kinds of PS4 dialog context, numbered zero to four in order.
/// </summary>
public enum PS4DialogContext
{
    SignedOut,
    AgeRestriction,
    ResetSaveWarning,
    ResetSave,
    PatchAvailable
}
