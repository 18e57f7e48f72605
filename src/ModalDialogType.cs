/// <summary>
/// Whether a modal dialog offers a single Ok or a choice of Yes and No.
/// </summary>
public enum ModalDialogType
{
    Ok,
    YesNo
}
