// Stand-in for Unity's Behaviour: a component that can be enabled or disabled. Behaviours get Unity's
// lifecycle calls (Awake, OnEnable, Start, Update, ... found by name; see EngineHost).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool hostEnabled = true;
        internal bool hostAwoken;
        internal bool hostStarted;

        public bool enabled
        {
            get { return hostEnabled; }
            set { EngineHost.SetEnabled(this, value); }
        }
    }
}
