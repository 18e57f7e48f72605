// Stand-in for the Xbox One text-systems plug-in (TextSystems): tells when a presence string was set.
namespace TextSystems
{
    public delegate void PresenceSetHandler(bool setOk, int resultCode);

    public static class TextSystemsManager
    {
        public static event PresenceSetHandler OnPresenceSet;

        internal static void RaisePresenceSet(bool setOk, int resultCode)
        {
            if (OnPresenceSet != null)
            {
                OnPresenceSet(setOk, resultCode);
            }
        }

        internal static void Reset()
        {
            OnPresenceSet = null;
        }
    }
}
