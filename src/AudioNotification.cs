/// <summary>
/// Sent with the finished-clip message: which clip, and whether it played to the end.
/// </summary>
public class AudioNotification
{
    public string ClipName;
    public bool Completed;
}
