// Stand-in for the console plug-in samples' on-screen log (OnScreenLog): nothing is drawn, so its
// lines go to the engine's log.
public static class OnScreenLog
{
    public static void Add(string message)
    {
        UnityEngine.Debug.Log("[OnScreenLog] " + message);
    }
}
