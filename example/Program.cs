// The start: plays the Unity player's part (written by a later issue).
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
