// Stand-in for the Xbox One console-utilities plug-in (ConsoleUtils): the console's online state and
// the title's primary service configuration id, both from ConsoleUtils.XboxOneHost's settings.
namespace ConsoleUtils
{
    public enum XboxOneOnlineState
    {
        Online,
        Offline
    }

    public delegate void OnlineStateChangedHandler(XboxOneOnlineState state);

    public static class ConsoleUtilsManager
    {
        public static event OnlineStateChangedHandler OnOnlineStateChanged;

        public static XboxOneOnlineState GetOnlineState()
        {
            return XboxOneHost.OnlineState;
        }

        public static string PrimaryServiceConfigId()
        {
            return XboxOneHost.ServiceConfigId;
        }

        internal static void RaiseOnlineStateChanged(XboxOneOnlineState state)
        {
            if (OnOnlineStateChanged != null)
            {
                OnOnlineStateChanged(state);
            }
        }

        internal static void Reset()
        {
            OnOnlineStateChanged = null;
        }
    }
}
