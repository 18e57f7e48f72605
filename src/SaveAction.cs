/// <summary>
/// Save data operations: save, load or delete, numbered from zero.
/// </summary>
public enum SaveAction
{
    Save,
    Load,
    Delete
}
