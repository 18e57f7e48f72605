/// <summary>
/// Prompt alignment, Left or Right; Left is the zero default.
/// </summary>
public enum PromptAlignment
{
    Left,
    Right
}
